/*
 * Builds a parser with a flag, an option that takes a value and a repeatable mandatory parameter.
 * It checks that the callbacks fire in argument order. Unknown options, stray arguments and a
 * missing mandatory parameter must each make Parse return false.
 */
using System.Collections.Generic;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Start
{
    // Getopt-style option parsing.
    public class CommandLineParserTests
    {
        /// <summary>
        /// Each callback appends to seen, so the order of the list is the order in which the
        /// callbacks ran.
        /// </summary>
        private static CommandLineParser CreateParser(string[] args, List<string> seen)
        {
            // The final true lets the files parameter take several values, which is why both "a"
            // and "b" reach its callback below.
            return new CommandLineParser(args)
                .AddOption('v', "verbose", "more output", p => seen.Add("verbose"))
                .AddOption('o', "output", "output file", "FILE", p => seen.Add("output=" + p))
                .AddParameter("files", "input files", p => seen.Add("file=" + p), CommandLineParameterType.IsMandatory, true);
        }

        [Fact]
        public void OptionsWithValuesAndParametersAreHandedToTheirCallbacks()
        {
            var seen = new List<string>();
            Assert.True(CreateParser(new[] { "-v", "--output", "x.txt", "a", "b" }, seen).Parse());
            Assert.Equal(new[] { "verbose", "output=x.txt", "file=a", "file=b" }, seen);
        }

        [Fact]
        public void AnUnknownOptionFailsTheParse()
        {
            Assert.False(CreateParser(new[] { "--colour", "a" }, new List<string>()).Parse());
        }

        [Fact]
        public void AnArgumentForAParserWithoutParametersFailsTheParse()
        {
            // Only an option is registered, so the bare argument "a" has no parameter to go to.
            Assert.False(new CommandLineParser(new[] { "a" }).AddOption('v', "verbose", "more output", p => { }).Parse());
        }

        [Fact]
        public void AMissingMandatoryParameterFailsTheParse()
        {
            Assert.False(CreateParser(new[] { "-v" }, new List<string>()).Parse());
        }
    }
}
