/*
 * Drives the game through Play's command scripts to check the options popup and the end card. Each
 * test writes a save, runs commands such as click, slide, toggle and wait, then checks the printed
 * show screen, the audio mixer, the quality level or object components. One test quits mid-way and
 * reads the settings back on the next start from the same data folder.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The options popup and the end card, played from the start.
/// </summary>
public class OptionsAndEndCardTests : Play
{
    /// <summary>
    /// Clicks Start and waits 1.5 before the next commands; the tests that need the game scene
    /// prefix their scripts with it.
    /// </summary>
    private const string Continue = "click Start\nwait 1.5";

    [Fact]
    public void OptionsStoreAndApplyTheSettingsForTheNextRun()
    {
        string options = Screen("click Options\nwait 0.1\nslide MasterVolume 0.5\nslide MusicVolume 0.25\nslide SoundVolume 0.75\n"
            + "slide FOV 70\nslide Quality 1\ntoggle Pixel");
        // The label shows the slider value times 100, so 0.5 reads 50; one toggle leaves Pixel
        // OFF.
        Assert.Contains("MasterVolumeValue: 50", options);
        Assert.Contains("PixelValue: OFF", options);
        GameSaveManager.Instance.audioMixer.GetFloat("MasterVolume", out float master);
        // The mixer gets 20 times the natural log of the slider, so 0.5 gives about -13.86.
        Assert.Equal(Mathf.Log(0.5f) * 20, master);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.StartsWith("scenes: Scene_MainMenu\n", Screen("click OptionsClose\nwait 0.1"));
        // Quitting means the next Screen call starts the game again through Run, in the same
        // DataPath.
        Quit();

        Assert.Contains("MusicVolumeValue: 25", Screen("click Options\nwait 0.1"));
        GameSaveManager.Instance.audioMixer.GetFloat("SoundVolume", out float sound);
        Assert.Equal(Mathf.Log(0.75f) * 20, sound);
        // The stored values come back into the controls on the new run.
        Assert.Equal((70f, 1f, false), (Find<Slider>("FOV").value, Find<Slider>("Quality").value, Find<Toggle>("Pixel").isOn));
    }

    [Fact]
    public void FieldOfViewChangedFromThePauseMenuAppliesOnResume()
    {
        Saved(TutorialDone());
        Run(Continue + "\npress Escape\nclick PauseOptions\nwait 0.1\nslide FOV 80\nclick OptionsClose\nwait 0.1");
        // While paused the camera keeps 55; the new FOV is applied only on Resume.
        Assert.Equal(55f, Find<Camera>("MainCamera").fieldOfView);
        Run("click Resume");
        Assert.Equal(80f, Find<Camera>("MainCamera").fieldOfView);
    }

    [Fact]
    public void SaveIsDeletedFromTheMainMenuOnlyAfterTheQuestion()
    {
        Saved(TutorialDone("sparrow"));
        Photo(1);
        // DeleteSave only asks the question; the prompt still reads CONTINUE until ConfirmDelete.
        string question = Screen("click Options\nwait 0.1\ntoggle SaveTab\nclick DeleteSave");
        Assert.Contains("ARE YOU SURE YOU WANT TO DELETE YOUR SAVED GAME?", question);
        Assert.Contains("StartPrompt: CONTINUE", question);
        string answer = Screen("click ConfirmDelete");
        Assert.Contains("YOUR SAVED GAME HAS BEEN DELETED.", answer);
        Assert.Contains("StartPrompt: NEW GAME", answer);
        // Deleting also drops the loaded photos and the file that Photo wrote.
        Assert.Equal(0, PhotoLoadingManager.Instance.GetTextureCount());
        Assert.False(File.Exists(Path.Combine(DataPath, "screenshots", "1.png")));
        Assert.DoesNotContain("ConfirmationText", Screen("click ConfirmClose\nwait 1.1"));
    }

    [Fact]
    public void SaveTabCannotBeUsedInTheGame()
    {
        Saved(TutorialDone());
        // Run returns this printed message instead of throwing.
        Assert.Contains("No active Toggle named SaveTab", Run(Continue + "\npress Escape\nclick PauseOptions\nwait 0.1\ntoggle SaveTab"));
    }

    [Fact]
    public void PhotoOfTheLastBirdPlaysTheEndCard()
    {
        SaveData save = TutorialDone("sparrow", "robin", "owl", "heron");
        save.UnlockIDs.Add("kingfisher_hint");
        Saved(save);
        Run(Continue + "\npress E\nwait 0.5\npress Space\nwait 1");
        // Mid-animation the mask width lies strictly inside the full width, so it is shrinking.
        Assert.InRange(Find<RectTransform>("EndMask").sizeDelta.x, 1f, 1919f);
        Assert.Contains("Lerp complete", Run("wait 1.2"));
        Assert.Equal(Vector2.zero, Find<RectTransform>("EndMask").sizeDelta);
    }

    [Fact]
    public void PhotoThatLeavesABirdLockedPlaysNoEndCard()
    {
        Saved(TutorialDone("sparrow", "owl", "heron"));
        Run(Continue + "\npress E\nwait 0.5\npress Space\nwait 1");
        // The photo adds robin, but the mask stays at zero without the kingfisher_hint unlock.
        Assert.Contains("robin", GameSaveManager.Instance.SaveData.BirdIDs);
        Assert.Equal(Vector2.zero, Find<RectTransform>("EndMask").sizeDelta);
    }
}
