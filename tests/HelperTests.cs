/*
 * Checks Helper.ListToText, which joins items with commas and an ampersand before the last, and
 * the IsNull extension, which tells whether any link of a property chain is null.
 */
using PritaNix;
using Xunit;

namespace Tests
{
    public class HelperTests
    {
        public class Node
        {
            public Node Next { get; set; }
            public string Name { get; set; }
        }

        [Fact]
        public void ListToTextJoinsWithCommasAndAnAmpersand()
        {
            Assert.Equal("a, b & c", Helper.ListToText(new[] { "a", "b", "c" }));
            Assert.Equal("a", Helper.ListToText(new[] { "a" }));
            Assert.Equal("", Helper.ListToText(new string[0]));
        }

        [Fact]
        public void IsNullFindsANullAnywhereInTheChain()
        {
            // root.Next.Next is null, so the first chain stops before Name.
            var root = new Node { Next = new Node { Name = "b" } };
            Assert.True(root.IsNull(n => n.Next.Next.Name));
            Assert.False(root.IsNull(n => n.Next.Name));
            Assert.True(((Node)null).IsNull(n => n.Next));
        }
    }
}
