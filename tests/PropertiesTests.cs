/*
 * Exercises the Properties singleton and LockableOrderedMap<int>. The Properties tests write
 * temporary files, call Load on them and read values back through the typed getters. The map test
 * checks that key order follows insertion across removals, the copy constructor, Clone and Clear.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace cg.Tests
{
  public class PropertiesTests : LibraryTest
  {
    [Fact]
    public void LoadReadsNameValueLinesAndSkipsCommentsAndLinesWithoutASpace()
    {
      string file = Path.GetTempFileName();
      // Only three lines are expected to load: the line starting with a hash and the one-word line
      // are both left out, and for "name first cg" the value read back is "cg", not "first cg".
      File.WriteAllLines(file, new[] { "# a comment", "count 42", "ratio 0.5", "name first cg", "novalue" });
      Properties properties = Properties.Instance();
      properties.Load(file);

      Assert.Equal(42, properties.GetInt("count"));
      Assert.Equal(0.5f, properties.GetFloat("ratio"));
      Assert.Equal(0.5, properties.GetDouble("ratio"));
      Assert.Equal("cg", properties.GetString("name"));
      Assert.False(properties.Exists("#"));
      Assert.False(properties.Exists("novalue"));

      // After Cleanup, a fresh Instance() no longer reports keys that were loaded before it.
      properties.Cleanup();
      Assert.False(Properties.Instance().Exists("count"));
    }

    [Fact]
    public void RepeatedMissingOrUnparsablePropertiesThrow()
    {
      string file = Path.GetTempFileName();
      File.WriteAllLines(file, new[] { "word abc", "word def" });
      Properties properties = Properties.Instance();
      // The second "word" line makes Load throw, yet the value from the first line stays readable.
      Assert.Throws<CgLibException>(() => properties.Load(file));
      Assert.Equal("abc", properties.GetString("word"));

      Assert.Throws<CgLibException>(() => properties.GetInt("word"));
      Assert.Throws<CgLibException>(() => properties.GetFloat("word"));
      Assert.Throws<CgLibException>(() => properties.GetDouble("word"));
      Assert.Throws<CgLibException>(() => properties.GetString("missing"));
      Assert.Throws<FileNotFoundException>(() => properties.Load(file + ".missing"));
    }

    /// <summary>
    /// Lists the keys in the order the map enumerates them, so assertions can compare order as well
    /// as content.
    /// </summary>
    static string[] Keys(LockableOrderedMap<int> map)
    {
      List<string> keys = new List<string>();
      foreach (KeyValuePair<string, int> pair in map) keys.Add(pair.Key);
      return keys.ToArray();
    }

    [Fact]
    public void AnOrderedMapKeepsInsertionOrderThroughRemovalsAndCopies()
    {
      LockableOrderedMap<int> map = new LockableOrderedMap<int>();
      map.Add("a", 1);
      map.Add("b", 2);
      map.Add("c", 3);
      map.Remove("a");
      map.Add("d", 4);
      Assert.Equal(new[] { "b", "c", "d" }, Keys(map));
      Assert.Equal(new[] { "b", "c", "d" }, Keys(new LockableOrderedMap<int>(map)));

      // Adding to the clone must leave the original's keys unchanged, so the two maps cannot share
      // storage for their order.
      LockableOrderedMap<int> clone = map.Clone();
      clone.Add("e", 5);
      Assert.Equal(new[] { "b", "c", "d" }, Keys(map));
      Assert.Equal(new[] { "b", "c", "d", "e" }, Keys(clone));

      map.Clear();
      Assert.Empty(Keys(map));
      Assert.Empty(map);
    }
  }
}
