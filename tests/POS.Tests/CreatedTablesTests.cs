using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace POS.Tests
{
    /// <summary>
    /// The drills and Purchase Report-Item Wise run only in the WPF view models; what runs
    /// here is the README's list of the tables the program creates, against the code that creates them.
    /// </summary>
    public class CreatedTablesTests
    {
        /// <summary>
        /// "Tables the program creates" names exactly the tables the code creates where the database
        /// lacks them (CREATE TABLE, or SELECT ... INTO), a name given through a constant included.
        /// </summary>
        [Fact]
        public void ReadmeNamesTheTablesTheCodeCreates()
        {
            var root = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(root.FullName, "POS.slnx")))
                root = root.Parent;
            var created = new SortedSet<string>(StringComparer.Ordinal);
            foreach (var file in new[] { "lib", "src" }.SelectMany(d => Directory.EnumerateFiles(Path.Combine(root.FullName, d), "*.cs", SearchOption.AllDirectories)))
            {
                var code = File.ReadAllText(file);
                foreach (Match m in Regex.Matches(code, @"(?:CREATE TABLE|SELECT TOP 0 \* INTO) (?:(\w+)|"" \+ (\w+) \+)", RegexOptions.IgnoreCase))
                    created.Add(m.Groups[1].Success ? m.Groups[1].Value : Regex.Match(code, "const string " + m.Groups[2].Value + @" = ""(\w+)""").Groups[1].Value);
            }
            var section = Regex.Match(File.ReadAllText(Path.Combine(root.FullName, "README.md")), @"## Tables the program creates\s+(.*?)\r?\n\s*\r?\n", RegexOptions.Singleline).Groups[1].Value;
            Assert.Equal(created, new SortedSet<string>(Regex.Matches(section, @"`(\w+)`").Select(m => m.Groups[1].Value), StringComparer.Ordinal));
        }
    }
}
