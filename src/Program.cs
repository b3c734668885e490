/*
 * Writes a countdown by sevens to a text file the user picks, showing a console progress bar as it
 * goes. Main first loops until an existing path is confirmed, then until a 64-bit number is parsed
 * and confirmed. It then writes one subtraction line per step and passes a shared four-element
 * array to ProgressBar, which draws a ten-cell bar from it. The whole sequence can restart from
 * the path prompt.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace bosted_gul_project
{
    class Program
    {
        [StructLayout(LayoutKind.Auto)]
        struct info
        {
            /// <summary>
            /// Holds, in order: the next threshold the current result must fall below, the filled
            /// bar cells (tenths), number / 100, and the percent reached so far.
            /// </summary>
            public long[] loading;
        }
        static void Main(string[] args)
        {
            Console.ForegroundColor = ConsoleColor.Green;
            Console.Title = "(your number) -7 {by demoauthor}";
            // Setting the buffer size is only supported on Windows, so other platforms keep their
            // default.
            if (OperatingSystem.IsWindows())
                Console.SetBufferSize(120, 30);
            string path;

            while (true)
            {
                while (true)
                {
                    Console.WriteLine("Hello! enter patch to the file");
                    string imput = Console.ReadLine();
                    // The end of the input ends the program.
                    if (imput == null)
                        return;
                    // An empty, unreadable or missing path asks again instead of leaving the loop.
                    if (!File.Exists(imput))
                    {
                        Console.Clear();
                        Console.WriteLine("this file does not exist");
                        continue;
                    }
                    Console.WriteLine("patch: " + imput + " do you want to continue? insert 1 to continue");
                    string will = Console.ReadLine();
                    if (will == "1")
                    {
                        path = imput;
                        break;
                    }
                }
                // Opening the writer replaces the file's contents, and a return from inside the
                // block still disposes it.
                using (StreamWriter writeFile = new StreamWriter(path)) 
                {
                    long number;
                    info loading;
                    while (true)
                    {
                        Console.WriteLine("insert the number");
                        string userNumber = Console.ReadLine();
                        if (userNumber == null)
                            return;
                        // Anything TryParse rejects, including values outside the long range,
                        // prints an error and asks again.
                        bool numberParse = Int64.TryParse(userNumber, out number);
                        if (!numberParse)
                        {
                            Console.Clear();
                            Console.WriteLine("wrong number");
                            continue;
                        }
                        Console.WriteLine("you number is: " + number + " do you want to continue? insert 1 to continue");
                        string will = Console.ReadLine();
                        if (will == "1")
                            break;
                    }
                    // For a number of zero or below, the loop below writes nothing and the bar
                    // never appears.
                    loading.loading = new long[] { number, 0, number / 100, 0};
                    for (long i = number; i > 0; i -= 7)
                    {
                        string text = i + " - 7 = " + (i - 7);
                        writeFile.WriteLine(text);
                        // Each percent whose threshold the line's result drops below advances the
                        // bar, up to 100. The next threshold, number - number * (percent + 1) / 100,
                        // takes the remainder of number / 100 into account.
                        while (i - 7 < loading.loading[0] && loading.loading[3] < 100)
                        {
                            // For number 250, the first line, 250 - 7 = 243, moves the threshold
                            // to 248, then 245, then 243. The bar jumps to 3% and stops there,
                            // since 243 is not below 243.
                            loading.loading[0] = number - loading.loading[2] * (loading.loading[3] + 1) - number % 100 * (loading.loading[3] + 1) / 100;
                            loading.loading[3]++;
                            // Every tenth percent fills one more cell, so the tenths count reaches
                            // 10 exactly at 100%.
                            if (loading.loading[3] % 10 == 0)
                                loading.loading[1]++;
                            ProgressBar(ref loading);
                        }
                    }
                }
                Console.WriteLine("\t\t\t\t\tDo you want to do this again? insert 1");
                string willC = Console.ReadLine();
                // Answering 1 restarts from the path prompt; anything else ends the program.
                if (willC == "1")
                    continue;
                break;
            }
        }

        static void ProgressBar(ref info loading)
        {
            char[] progressBar = "[__________]".ToCharArray();
            if (loading.loading[1] != 0 || loading.loading[3] != 0)
            {
                // Cells 1 to tenths are filled, and the brackets at 0 and 11 stay because tenths
                // never exceeds 10.
                for (int i = 1; i <= loading.loading[1]; i++)
                {
                    progressBar[i] = '#';
                }
            }
            string progressBarR = new string(progressBar);
            // Until all ten cells are filled, the bar is printed with its percentage; at 100% the
            // screen is cleared for the completion message.
            if (loading.loading[1] != 10)
                Console.WriteLine("\n\n\n\n\n\n\n\n\n\n\n\n\n\t\t\t\t\t\t" + progressBarR + loading.loading[3] + "%\r\n\n\n\n\n\n\n\n\n\n\n\n\n\n");
            else
            {
                Console.Clear();
                Console.WriteLine("\n\n\n\n\n\n\n\n\n\n\n\n\n\t\t\t\t\t\t" + progressBarR + " complite!");
            }
        }
    }
}
