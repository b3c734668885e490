/*
 * Runs the console program end to end by feeding scripted answers to its entry point, then checks
 * what it printed and what it wrote to a temporary file. Each answer list follows the prompts in
 * order: the path, its confirmation, the number, its confirmation, then the restart question.
 * Counting prompt texts shows how often the program asked again. Run replaces the process-wide
 * console streams, so no other test may use the console at the same time.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;

namespace bosted_gul_project.Tests
{
    public class ProgramTests
    {
        // Runs the program's own Main with the given answers, one a line, and returns what it printed.
        static string Run(params string[] answers)
        {
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            StringWriter output = new StringWriter();
            try
            {
                // The trailing newline completes the last answer; after it the reader has no input
                // left, which the first test's timeout depends on.
                Console.SetIn(new StringReader(string.Join("\n", answers) + "\n"));
                Console.SetOut(output);
                // Invoke wraps any exception thrown by Main in a TargetInvocationException, which
                // fails the test.
                Assembly.Load("bosted_gul_project").EntryPoint.Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
            }
            return output.ToString();
        }

        static int Count(string text, string part)
        {
            // Splitting gives one piece more than the number of non-overlapping matches, so
            // "a-b-c" split on "-" gives 3 pieces and a count of 2.
            return text.Split(part).Length - 1;
        }

        [Fact]
        public void AsksAgainForEmptyMissingOrUnconfirmedPathAndWrongOrUnconfirmedNumberAndEndsWithTheInput()
        {
            string file = Path.GetTempFileName();
            string missing = file + ".missing";
            // The empty and the missing path are rejected and the real path is declined with 2
            // before it is confirmed. "abc" is a wrong number, and 14 is declined with 0 before it
            // is confirmed. The final 1 starts a fifth round, which meets the end of input.
            string output = Run("", missing, file, "2", file, "1", "abc", "14", "0", "14", "1", "1");

            Assert.Equal(2, Count(output, "this file does not exist"));
            Assert.Equal(5, Count(output, "Hello! enter patch to the file"));
            Assert.Equal(2, Count(output, "patch: " + file + " do you want to continue? insert 1 to continue"));
            Assert.Equal(1, Count(output, "wrong number"));
            Assert.Equal(3, Count(output, "insert the number"));
            Assert.Equal(2, Count(output, "you number is: 14 do you want to continue? insert 1 to continue"));
            Assert.Equal(new[] { "14 - 7 = 7", "7 - 7 = 0" }, File.ReadAllLines(file));
            // Input that stops right after a confirmed path must still let the program return
            // within ten seconds.
            Assert.True(Task.Run(() => Run(file, "1")).Wait(TimeSpan.FromSeconds(10)));
            File.Delete(file);
        }

        [Fact]
        public void CountsDownIntoTheEmptiedFileWhileTheBarFills()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "old\nold\nold\n");
            string output = Run(file, "1", "1000", "1", "2");

            // 1000 is 7 times 142 plus 6, so the file holds 143 lines, from "1000 - 7 = 993" to "6
            // - 7 = -1", and the three old lines are gone.
            string[] expected = Enumerable.Range(0, 143).Select(k => (1000 - 7 * k) + " - 7 = " + (993 - 7 * k)).ToArray();
            Assert.Equal(expected, File.ReadAllLines(file));
            Assert.Contains("[__________]1%", output);
            Assert.Contains("[#_________]10%", output);
            Assert.Contains("[#########_]99%", output);
            Assert.Contains("[##########] complite!", output);
            Assert.DoesNotContain("100%", output);
            File.Delete(file);
        }

        [Fact]
        public void StartsAgainOnOneAndEndsOnAnythingElse()
        {
            string first = Path.GetTempFileName();
            string second = Path.GetTempFileName();
            string output = Run(first, "1", "21", "1", "1", second, "1", "35", "1", "no");

            Assert.Equal(2, Count(output, "Do you want to do this again? insert 1"));
            Assert.Equal(new[] { "21 - 7 = 14", "14 - 7 = 7", "7 - 7 = 0" }, File.ReadAllLines(first));
            string[] secondLines = File.ReadAllLines(second);
            Assert.Equal(5, secondLines.Length);
            Assert.Equal("35 - 7 = 28", secondLines[0]);
            File.Delete(first);
            File.Delete(second);
        }

        [Fact]
        public void BarShowsEachPercentOnceAndCompletesOnceForAnyStepAndZeroOnlyEmptiesTheFile()
        {
            string file = Path.GetTempFileName();
            string output = Run(file, "1", "100", "1", "1", file, "1", "780", "1", "1", file, "1", "0", "1", "2");

            // The output holds 99 percent signs for each nonzero run, although 100 takes 15 steps
            // and 780 takes 112. The 0 run and the prompts add none.
            Assert.Equal(2 * 99, Count(output, "%"));
            Assert.Equal(2, Count(output, "[#########_]99%"));
            Assert.Equal(2, Count(output, "[##########] complite!"));
            Assert.DoesNotContain("[###########", output);
            // The 0 run writes no lines, yet the file that held the 780 countdown ends up empty.
            Assert.Equal("", File.ReadAllText(file));
            File.Delete(file);
        }
    }
}
