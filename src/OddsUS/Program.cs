/*
 * Runs a console loop that converts decimal (EU) odds to US odds and snaps the result to the
 * nearest entry of a ladder loaded once from a CSV file at startup. Main loads the ladder, then
 * reads lines: q exits, l prints the ladder, a number is converted and rounded, and anything else
 * re-prompts. The sorted ladder list is shared by the printing and rounding paths.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace OddsUS
{
    class Program
    {
        public static void Main(string[] args)
        {
            Console.WriteLine("Welcome to odds convert!");
            Console.WriteLine("Please enter decimal value, l to display the ladders, q to quit");
            var ladders = Getladders();

            while (true)
            {
                // A null from ReadLine (end of input) is treated as q, so the loop ends instead of
                // spinning.
                var input = Console.ReadLine() ?? "q";

                if (string.IsNullOrEmpty(input))
                {
                    Console.WriteLine("Please enter decimal value, l to display the ladders, q to quit");
                }
                else if (input.Equals("q"))
                {
                    Console.WriteLine("Goodbye");
                    Environment.Exit(1);
                }
                else if (input.Equals("l"))
                {
                    Console.WriteLine(string.Join(", ", ladders));
                }
                else if (decimal.TryParse(input, out decimal oddsEu))
                {
                    var oddsus = ConvertEuOddsToUs(oddsEu);

                    if (oddsus.HasValue)
                    {
                        Console.WriteLine("EU " + oddsEu + " => US " + oddsus.Value + " => Rounded US " + RoundUSOdds(oddsus.Value, ladders));
                    }
                    else
                    {
                        Console.WriteLine("EU " + oddsEu + " => can not be convert to US odds");
                    }
                }
                else
                {
                    Console.WriteLine("Please enter decimal value, l to display the ladders, q to quit");
                }
            }
        }

        /// <summary>
        /// An input of exactly 1 has no US equivalent, since the second formula would divide by
        /// zero. For example, 2.5 gives 150 and 1.5 gives -100 / 0.5 = -200.
        /// </summary>
        private static decimal? ConvertEuOddsToUs(decimal oddsEu)
        {
            if (oddsEu == 1)
            {
                return null;
            }
            else if (oddsEu >= 2)
            {
                // odds EU - 1
                // then * 100
                return (oddsEu - 1) * 100;
            }
            else
            {
                // odds EU - 1
                // then divide -100 by it
                return -100 / (oddsEu - 1);
            }
        }

        /// <summary>
        /// Picks the ladder entries bracketing oddsUs. For example, with ladder 100, 110 and oddsUs
        /// 105, both distances are 5 and the odds are positive, so 100 is returned.
        /// </summary>
        private static int RoundUSOdds(decimal oddsUs, List<int> ladders)
        {
            int min = int.MinValue; // Round min
            int max = int.MaxValue;  // Round max

            ladders.ForEach(ladder =>
            {
                // Relies on the ascending sort from Getladders, so the last match is the largest
                // entry not above oddsUs.
                if (oddsUs >= ladder)
                {
                    min = ladder;
                }

                if (oddsUs <= ladder && ladder < max)
                {
                    max = ladder;
                }
            });

            // Above every entry, max stays int.MaxValue and min wins; below every entry, min stays
            // int.MinValue and max wins.
            decimal toMin = oddsUs - min;
            decimal toMax = max - oddsUs;

            // giving priority to the one closer to 0 if same distance
            return (toMin < toMax || (toMin == toMax && oddsUs >= 0)) ? min : max;
        }

        private static List<int> Getladders()
        {
            // The path is relative to the working directory, and each line must hold one integer
            // or int.Parse throws.
            using (StreamReader reader = new StreamReader("US Ladder - v2.csv"))
            {
                List<int> ladders = new List<int>();

                while (!reader.EndOfStream)
                {
                    ladders.Add(int.Parse(reader.ReadLine()));
                }
                // Sorting is required by RoundUSOdds's bracketing logic.
                ladders.Sort();
                return ladders;
            }
        }
    }
}
