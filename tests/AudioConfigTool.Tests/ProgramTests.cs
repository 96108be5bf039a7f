/*
 * Tests the command line: the built program's help and unknown-switch output through
 * ConsoleCommandTests.Run, and how CMDArguments parses the switch forms into a name-to-value
 * lookup.
 */
using KonfigWerkzeug;
using Xunit;

namespace AudioConfigTool.Tests
{
    [Collection("Program")]
    public class ProgramTests
    {
        static int Run(out string output, params string[] args)
        {
            // The returned file's contents are not checked here.
            return ConsoleCommandTests.Run(out output, out string returned, args);
        }

        [Fact]
        public void HelpSwitchPrintsUsageAndSucceeds()
        {
            Assert.Equal(0, Run(out string output, "-?"));
            Assert.Equal(Messages.ConsoleInformation, output);
        }

        [Fact]
        public void UnknownSwitchPrintsWrongArgumentsAndFails()
        {
            Assert.Equal(1, Run(out string output, "-bogus"));
            Assert.Equal(Messages.ConsoleWrongCmdArgs, output);
        }

        /// <summary>
        /// A dash, a double dash with '=', and a slash with a quoted value all give the same name.
        /// Quotes are stripped and colons inside them are kept, and a bare switch reads as 'true'.
        /// </summary>
        [Theory]
        [InlineData("-memfile:a.mem", "memfile", "a.mem")]
        [InlineData("--memfile=a.mem", "memfile", "a.mem")]
        [InlineData("/memfile:\"C:\\a b.mem\"", "memfile", "C:\\a b.mem")]
        [InlineData("/param3:\"Test-:-work\"", "param3", "Test-:-work")]
        [InlineData("-?", "?", "true")]
        public void CmdArgumentsTakeTheSwitchForms(string arg, string name, string value)
        {
            Assert.Equal(value, new CMDArguments(new[] { arg })[name]);
        }

        [Fact]
        public void CmdArgumentsTakeASeparateValueAndKeepTheFirst()
        {
            // A switch followed by another switch reads as 'true'. '-MemFile' takes the next
            // argument as its value: names match in lower case, single quotes are removed, and the
            // later '-memfile:y.mem' does not replace it.
            CMDArguments arguments = new CMDArguments(new[] { "-infomem", "-MemFile", "'x.mem'", "-memfile:y.mem" });
            Assert.Equal("true", arguments["infomem"]);
            Assert.Equal("x.mem", arguments["memfile"]);
            Assert.Null(arguments["firmware"]);
        }

        [Theory]
        [InlineData("C:\\a.mem")]
        [InlineData("C:\\a.mem:COM3")]
        public void CmdArgumentsTakeASeparateValueWithAColon(string value)
        {
            CMDArguments arguments = new CMDArguments(new[] { "-memfile", value, "-infomem" });
            Assert.Equal(value, arguments["memfile"]);
            Assert.Equal("true", arguments["infomem"]);
            // A value with colons is taken whole, not split into another switch, which leaves
            // exactly two entries.
            Assert.Equal(2, arguments.Parameters.Count);
        }
    }
}
