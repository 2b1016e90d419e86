/*
 * Tests for the PE collection types: a paged list, a memory stream, two capacity-bound caches, an
 * object cache and a string builder. Each test drives one type through a short sequence and checks
 * the exact result, using numbers that can be traced by hand.
 */
using System;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics.Collections;
using Siemens.Automation.Basics.Collections.Generic;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Collections
{
    public class PECollectionTests
    {
        [Fact]
        public void PEListKeepsOrderAcrossPages()
        {
            // 30000 values, enough for the list to spread across pages.
            var list = new PEList<long>(Enumerable.Range(0, 30000).Select(i => (long)i));

            list.Insert(15000, -1);
            list.RemoveAt(0);
            // In C#, -1 % 2 is -1, not 1, so the inserted -1 survives the removal of odd values.
            list.RemoveAll(i => i % 2 == 1);

            // Traced: the evens 2 to 14998 (7499 items), then -1 at index 7499, then the evens
            // 15000 to 29998 (7500 items), giving 15000 in all; 15000 sits at 7500 and 15002 at
            // 7501.
            Assert.Equal(15000, list.Count);
            Assert.Equal(-1, list[7499]);
            Assert.Equal(29998, list[list.Count - 1]);
            Assert.Equal(7501, list.IndexOf(15002));
        }

        [Fact]
        public void APagedListTakesInCopiesOfItselfAndSearchesBackToItsStart()
        {
            var appended = new PEList<int>(Enumerable.Range(0, 3000));
            // Appending the list to itself gives 6000 items; overwriting index 0 afterwards leaves
            // index 3000 at 0, so the appended half is not tied to the first.
            appended.AddRange(appended);
            appended[0] = -1;

            Assert.Equal(0, appended[3000]);

            var inserted = new PEList<int>(Enumerable.Range(0, 3000));
            // Inserting the list into itself at 2500 yields 0..2499, then all of 0..2999, then
            // 2500..2999.
            inserted.InsertRange(2500, inserted);

            Assert.Equal(Enumerable.Range(0, 2500).Concat(Enumerable.Range(0, 3000)).Concat(Enumerable.Range(2500, 500)), inserted);
            // No element is negative, so a search back to index 0 finds nothing and returns -1.
            Assert.Equal(-1, inserted.FindLastIndex(i => i < 0));
        }

        [Fact]
        public void AMemoryStreamReadsZerosWhereItGrowsAgainAndSeeksWithinItsSegment()
        {
            var stream = new PEMemoryStream();
            stream.Write(Enumerable.Repeat((byte)7, 100).ToArray(), 0, 100);
            // Shrinking to 10 and growing to 50 means bytes 10 to 49 read back as 0, not as the 7
            // written earlier.
            stream.SetLength(10);
            stream.SetLength(50);
            stream.Position = 20;

            Assert.Equal(0, stream.ReadByte());

            // A segment of a 20-byte buffer starting at offset 5 with length 10; Seek returns a
            // position relative to the segment, 3, not 8 in the buffer.
            var segment = new PEMemoryStream(new byte[20], 5, 10);

            Assert.Equal(3, segment.Seek(3, SeekOrigin.Begin));
        }

        [Fact]
        public void CachesEvictTheLeastRecentlyUsedEntry()
        {
            // Capacity 2. After a and b, touching a makes b the least recently used entry, so
            // adding c evicts b. A lookup of a must hit without calling its factory, which would
            // throw; b is rebuilt and gets 20.
            var cache = new PECache<string, int>(2);
            cache.TryCache("a", () => 1);
            cache.TryCache("b", () => 2);
            cache.Touch("a");
            cache.TryCache("c", () => 3);

            Assert.Equal(1, cache.TryCache("a", () => throw new InvalidOperationException("a was evicted")));
            Assert.Equal(20, cache.TryCache("b", () => 20));

            var lru = new PELeastRecentlyUsedCache<int, string>(2);
            lru.Add(1, "one");
            lru.Add(2, "two");
            lru.TryGetValue(1, out _);
            // Reading key 1 made 2 the least recently used entry, so adding 3 evicts 2.
            lru.Add(3, "three");

            Assert.False(lru.TryGetValue(2, out _));
            Assert.Equal(new[] { 1, 3 }, lru.Select(p => p.Key).OrderBy(k => k));
        }

        [Fact]
        public void AnObjectCacheInternsEqualValues()
        {
            // The cache hands back the first stored instance for any equal string, so two
            // separately built "xxx" strings yield the same object; null maps to null.
            var cache = new PEObjectCache<string>(10);
            var first = cache[new string('x', 3)];

            Assert.Same(first, cache[new string('x', 3)]);
            Assert.Null(cache[null]);
        }

        [Fact]
        public void AnEmptyListFindsNothingAndRejectsBadIndices()
        {
            var list = new PEList<string>();

            Assert.Equal(-1, list.IndexOf("x"));
            Assert.False(list.Remove("x"));
            Assert.Throws<ArgumentOutOfRangeException>(() => list[0]);
            // A cache capacity of zero is rejected.
            Assert.Throws<ArgumentException>(() => new PECache<int, int>(0));
        }

        [Fact]
        public void AStringBuilderHandsOutAPortionAsACharArray()
        {
            var builder = new PEStringBuilder(2);
            builder.Append("ab");
            builder.Append("cd");

            // "ab" and "cd" give "abcd"; a portion starting at 1 with 3 characters is "bcd".
            Assert.Equal("bcd".ToCharArray(), builder.ToArray(1, 3));
        }
    }
}
