/*
 * Imports kid rows and checks how the message board loads, names and orders them.
 */
using System.Linq;
using Lanvoza.Core;
using Xunit;

namespace Lanvoza.Tests
{
    public class KidsTests : DataTest
    {
        [Fact]
        public void ImportedKidsAreListedByLoadMessageBoard()
        {
            new Kids().Import(Row(new { StudentID = 7, SchoolIdentifier = "RIVERSIDE", FirstName = "Noah", LastName = "Brown" }));
            new Kids().Import(Row(new { StudentID = 102, SchoolIdentifier = "HILLSIDE", FirstName = "Oscar", LastName = "Brown" }));
            new Kids().Import(Row(new { StudentID = 101, SchoolIdentifier = "HILLSIDE", FirstName = "Amy", LastName = "Brown" }));
            // This kid has the same StudentID as Amy but a different school, so it stays a
            // separate kid.
            new Kids().Import(Row(new { StudentID = 101, SchoolIdentifier = "RIVERSIDE", FirstName = "Zoe", LastName = "Adams" }));
            // This row repeats StudentID 101 at HILLSIDE, so it replaces Amy, and the expected
            // list has no Amy.
            new Kids().Import(Row(new { StudentID = 101, SchoolIdentifier = "HILLSIDE", FirstName = "Amelia", LastName = "Brown", PreferredName = "Millie", GuardianKey = "G1" }));

            MessageBoard.LoadMessageBoard(System.IO.Path.Combine(Folder, "app"));

            var kids = MessageBoard.KidList.Cast<Kids>().ToList();
            // A preferred name appears in parentheses after the first name, and the list runs
            // through HILLSIDE first, then RIVERSIDE.
            Assert.Equal(new[] { "Amelia (Millie) Brown", "Oscar Brown", "Zoe Adams", "Noah Brown" }, kids.Select(k => k.FullName));
            Assert.Equal(new[] { "HILLSIDE", "HILLSIDE", "RIVERSIDE", "RIVERSIDE" }, kids.Select(k => k.SchoolIdentifier));
            Assert.Equal("G1", kids[0].GuardianKey);
            Assert.False(kids[0].HasData);
        }
    }
}
