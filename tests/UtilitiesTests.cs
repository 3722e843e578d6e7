/*
 * Checks four small helpers on their own: number shortening, the pps wrapper around PlayerPrefs,
 * the Mask bit set, and the editor methods that write language keys. The PlayerPrefs test and the
 * menu test both change process-wide state, the GAME_DATA variable and the static LangsList, so
 * parallel test runs are switched off for the whole assembly.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Number format, the obfuscated PlayerPrefs, the bit mask and the two editor menus.
public class UtilitiesTests
{
    [Fact]
    public void FormatNumShortensBySteppingThousands()
    {
        Assert.Equal("0", FormatNumbers.FormatNum(0));
        // 1234567 is divided by 1000 twice, giving 1.234567, which is cut to two decimals and
        // given M.
        Assert.Equal("1.23M", FormatNumbers.FormatNum(1234567));
        Assert.Equal("999", FormatNumbers.FormatNum(999));
        // 1e15 ends at 1000 with T, so T is the last suffix and larger values are not divided
        // again.
        Assert.Equal("1000T", FormatNumbers.FormatNum(1e15f));
    }

    [Fact]
    public void PpsReadsBackItsValueAndTheDefaultOnceEdited()
    {
        // A new unique temp path means the read of "absent" below cannot find keys saved by an
        // earlier run.
        Environment.SetEnvironmentVariable("GAME_DATA", Path.Combine(Path.GetTempPath(), "pps-" + Guid.NewGuid()));
        PlayerPrefs.Reload();
        Assert.Equal(7, pps.GetInt("absent", 7));
        pps.SetInt("id_", 42);
        Assert.Equal(42, pps.GetInt("id_"));
        // The value under the hashed key is not the plain 42.
        Assert.NotEqual(42, PlayerPrefs.GetInt(pps.StringHash("id_")));
        PlayerPrefs.SetInt(pps.StringHash("id_"), 12345);
        // Writing a raw value to the hashed key by hand makes pps read 0, not 12345.
        Assert.Equal(0, pps.GetInt("id_"));
    }

    [Fact]
    public void MaskSetsAndClearsSingleBits()
    {
        var mask = new PelvoZo.EnvSpawn.Mask(8);
        Assert.False(mask.EvaluateAll());
        mask.Set(3, 1);
        mask.Set(5, 1);
        Assert.True(mask.Evaluate(3) && mask.Evaluate(5) && !mask.Evaluate(4));
        mask.Set(3, 0);
        Assert.False(mask.Evaluate(3));
        // EvaluateAll stays true while any bit is set, and bit 5 still is.
        Assert.True(mask.EvaluateAll());
    }

    [Fact]
    public void EditorMenusPutTheirKeysAtTheFrontOfTheLanguageList()
    {
        var item = ScriptableObject.CreateInstance<FoodItem>();
        item.id = 77;
        // Updatee is non-public, so it is reached by reflection.
        typeof(ItemScriptableObject).GetMethod("Updatee", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(item, null);
        Assert.Equal(("_77name", "_77descr"), (item.name_key, item.descr_key));
        // Both keys go to the front, with the description key ahead of the name key.
        Assert.Equal(new[] { "_77descr", "_77name" }, LangsList.langs.translates.words.Take(2).Select(w => w.key));

        var location = ScriptableObject.CreateInstance<LocationScriptableObject>();
        location.name = "Swamp";
        location.Addword();
        Assert.Equal(new[] { "_Swamp_desc", "_Swamp_name" }, LangsList.langs.translates.words.Take(2).Select(w => w.key));
        Assert.Equal("_Swamp_name", location.NameKey);
        // The four keys added above are removed, so the shared static list is unchanged for other
        // tests.
        LangsList.langs.translates.words.RemoveRange(0, 4);
    }
}
