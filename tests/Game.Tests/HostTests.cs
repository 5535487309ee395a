/*
 * Drives startup through Program.Start and named button presses, checking which scene becomes
 * active and which GameSelected value is stored. Begin resets the Player and PlayerPrefs before
 * each start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("Engine")]
public class HostTests
{
    static void Begin()
    {
        Player.Reset();
        PlayerPrefs.DeleteAll();
        Program.Start();
    }

    [Fact]
    public void TheStartChoosesEachGameAndLoadsItsInitScene()
    {
        Begin();
        Assert.Equal("TCGameSelect", SceneManager.GetActiveScene().name);
        Program.Execute("SceneGameSelect.TCButton");
        Assert.Equal("TCInit", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("TCFacebook").GetComponent<TCGameInit>());
        Assert.Equal(2, PlayerPrefs.GetInt("GameSelected"));

        // Restarting returns to TCGameSelect, so the ZENMEZO button is pressed from the same
        // starting point with cleared prefs.
        Begin();
        Program.Execute("SceneGameSelect.ZENMEZOButton");
        Assert.Equal("ZENMEZOInit", SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerPrefs.GetInt("GameSelected"));
    }
}
