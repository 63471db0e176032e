/*
 * Plays the game from its menus through scripted input and checks what comes out. Each test can
 * seed a save with Saved or TutorialDone, then drives the game with newline-separated command
 * scripts (click, type, press, hold, mouse, drag, scroll, wait) passed to Run, whose returned text
 * holds what the run printed, or to Screen, whose text lists the open scenes and named UI values.
 * Assertions read that text, objects looked up by name with Find, GameSaveManager's SaveData and
 * files under DataPath. Persistence is tested by calling Quit and then running again, so the next
 * script meets the state the previous run left behind.
 */
using System;
using System.IO;
using System.Text;
using Assets.Pixelation.Scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each job of the game played from the start.
/// </summary>
public class GameTests : Play
{
    /// <summary>
    /// Start followed by 1.5 s is the time the sign-up path needs to reach Scene_Main (0.3 s plus
    /// 1.2 s in the second test), so with a save present this script lands in the main scene.
    /// </summary>
    private const string Continue = "click Start\nwait 1.5";

    [Fact]
    public void MainMenuPlaysMusicAnimatesAndExits()
    {
        Assert.Contains("StartPrompt: NEW GAME", Screen());
        Assert.True(AudioManager.instance.sounds[0].source.isPlaying);
        // Title position and background scroll are sampled before a 0.1 s wait so the next asserts
        // can show that both animate.
        Vector3 title = Find<Transform>("Title").localPosition;
        float scroll = Find<RawImage>("Background").uvRect.x;
        Run("wait 0.1");
        Assert.NotEqual(title, Find<Transform>("Title").localPosition);
        Assert.True(Find<RawImage>("Background").uvRect.x > scroll);
        Run("click Exit");
        Assert.False(Engine.Running);

        // The final save on quit is not a real save: still a new game.
        Assert.True(File.Exists(Path.Combine(DataPath, "toripon_save.txt")));
        Assert.Contains("StartPrompt: NEW GAME", Screen());
        // The quit-time file existed yet the menu still said NEW GAME; writing even a default
        // SaveData through Saved is enough to switch it to CONTINUE.
        Quit();
        Saved(new SaveData());
        Assert.Contains("StartPrompt: CONTINUE", Screen());
    }

    [Fact]
    public void NewGameSignsUpWithTheProfileAndEntersTheGame()
    {
        Run("click Start\ntype Username Birdy\ntype Bio");
        // Three NextIcon presses from the first icon reach Heron, and three PreviousIcon presses
        // come back to Sparrow; one more NextIcon then yields the icon saved as 1.
        Assert.Contains("Icon: Icon_Heron", Screen("click NextIcon\nclick NextIcon\nclick NextIcon"));
        Assert.Contains("Icon: Icon_Sparrow", Screen("click PreviousIcon\nclick PreviousIcon\nclick PreviousIcon"));
        Run("click NextIcon\nclick SignUp\nwait 0.3");
        // At 0.3 s the mask width must be strictly between its ends, which shows the loading
        // transition is partway through.
        Assert.InRange(Find<RectTransform>("LoadingMask").sizeDelta.x, 1f, 1919f);
        Assert.StartsWith("scenes: Scene_Main\n", Screen("wait 1.2"));
        SaveData save = GameSaveManager.Instance.SaveData;
        Assert.Equal(("Birdy", "I love birds!", 1), (save.Username, save.Bio, save.Icon));
        Quit();
        // After Quit, the Continue script goes straight to Scene_Main with no sign-up screens.
        Assert.StartsWith("scenes: Scene_Main\n", Screen(Continue));
    }

    [Fact]
    public void IconPickerOffersAnIconOnceItsIdIsUnlocked()
    {
        // Owl is offered after only two NextIcon presses because icon_owl is in UnlockIDs.
        Saved(new SaveData { UnlockIDs = { "icon_owl" } }, false);
        Assert.Contains("Icon: Icon_Owl", Screen("click Start\nclick NextIcon\nclick NextIcon"));
    }

    [Fact]
    public void TutorialRunsItsStepsKeepsProgressThenShowsBirdMessages()
    {
        Assert.Contains("WELCOME", Screen("click Start\nclick SignUp\nwait 1.5"));
        Assert.Contains("USE W, A AND D", Screen("wait 2.5"));
        // Each prompt appears 2.5 s after the previous step's action is done: W, A and D held,
        // then mouse movement, then LeftControl.
        Assert.Contains("MOVE THE MOUSE", Screen("hold W 0.2\nhold A 0.2\nhold D 0.2\nwait 2.5"));
        Assert.Contains("LEFT CONTROL", Screen("mouse 3 3\nwait 2.5"));
        Assert.Contains("PRESS E TO OPEN", Screen("hold LeftControl 0.2\nwait 2.5"));
        Quit();
        // Quitting mid-tutorial and continuing shows the same step, so progress was saved.
        Assert.Contains("PRESS E TO OPEN", Screen(Continue));
        Assert.Contains("PRESS SPACE", Screen("press E\nwait 2.5"));
        // Closing the camera without a photo goes back to the open prompt, so the step advances
        // only once Space takes a photo.
        Assert.Contains("PRESS E TO OPEN", Screen("press E\nwait 2.5"));
        Assert.Contains("PRESS SPACE", Screen("press E\nwait 2.5"));
        Assert.Contains("PRESS E TO CLOSE", Screen("press Space\nwait 2.5"));
        Assert.Contains("PRESS Q TO OPEN", Screen("press E\nwait 2.5"));
        Assert.Contains("PRESS Q AGAIN", Screen("press Q\nwait 2.5"));
        Run("press Q\nwait 4");
        // After the last Q press and 4 s, all ten tutorial steps are counted as complete.
        Assert.Equal(10, GameSaveManager.Instance.SaveData.TutorialStepsComplete);

        // The robin's photo brought out the kingfisher: a new bird and a rare one.
        Assert.Contains("A RARE BIRD!", Screen("press E\nwait 1.5\npress Space"));
        Assert.True(GameSaveManager.Instance.SaveData.TutorialBirdUnlockedShown && GameSaveManager.Instance.SaveData.RareBirdShown);
        Assert.Contains("KEEP TAKING PHOTOS", Screen("wait 2.2"));
    }

    [Fact]
    public void CameraOpensWithItsStickersAndClosesAfterItsAnimation()
    {
        Saved(TutorialDone("sparrow"));
        // Only Sticker_Sparrow appears, matching the single id passed to TutorialDone.
        string screen = Screen(Continue + "\npress E");
        Camera view = Find<Camera>("CameraView");
        Assert.True(view.enabled);
        Assert.Contains("Sticker_Sparrow", screen);
        Assert.DoesNotContain("Sticker_Robin", screen);
        // The view stays on right after the second E and is off only after 1.2 s, so closing waits
        // for the close animation.
        Run("press E");
        Assert.True(view.enabled);
        Run("wait 1.2");
        Assert.False(view.enabled);
        Assert.True(Find<Camera>("MainCamera").enabled);
        Assert.DoesNotContain("Sticker", Screen());
    }

    [Fact]
    public void PhotoIsWrittenPostedAndUnlocksTheBirdsInView()
    {
        Saved(TutorialDone());
        Run(Continue + "\npress E\nwait 0.5\npress Space");
        Assert.True(File.Exists(Path.Combine(DataPath, "screenshots", "1.png")));
        Assert.Equal(1, GameSaveManager.Instance.SaveData.PostCount);
        // The photo appends robin after sparrow, and the Kingfisher object is switched on.
        Assert.Equal(new[] { "sparrow", "robin" }, GameSaveManager.Instance.SaveData.BirdIDs);
        Assert.True(Find<Transform>("Kingfisher").gameObject.activeSelf);

        // The second photo adds kingfisher; screenshots are numbered 1.png and 2.png, and
        // PhotoLoadingManager holds both textures.
        Run("wait 0.5\npress Space");
        Assert.True(File.Exists(Path.Combine(DataPath, "screenshots", "2.png")));
        Assert.Equal(new[] { "sparrow", "robin", "kingfisher" }, GameSaveManager.Instance.SaveData.BirdIDs);
        Assert.Equal(2, PhotoLoadingManager.Instance.GetTextureCount());
    }

    [Fact]
    public void BranchFeedShowsThePostsCommentsAndProfile()
    {
        Saved(TutorialDone());
        // After the photo, the camera is closed and Q opens the feed; a second Q at the end closes
        // it again.
        string feed = Screen(Continue + "\npress E\nwait 0.5\npress Space\npress E\nwait 1.2\npress Q");
        Assert.Contains("PostPhoto: texture 500x500", feed);
        Assert.Matches("Commenter: \\w+:\n  Comment: \\S", feed);
        Assert.Contains("ProfileName: Birdlover14", feed);
        Assert.Contains("PostCount: 1", feed);
        Assert.DoesNotContain("PostPhoto", Screen("press Q"));
    }

    [Fact]
    public void PauseStopsTimeAndResumeReappliesTheSettings()
    {
        Saved(TutorialDone());
        Assert.Contains("PauseTitle: PAUSED", Screen(Continue + "\npress Escape"));
        // With time stopped, music source 0 keeps playing.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AudioManager.instance.sounds[0].source.isPlaying);
        // These PlayerPrefs are written while paused; the asserts after Resume show each one
        // applied: field of view 70, Pixelation off, music stopped, radio notes emission off.
        PlayerPrefs.SetFloat("FOV", 70);
        PlayerPrefs.SetInt("Pixel", 0);
        PlayerPrefs.SetFloat("MusicVolume", 0);
        Assert.DoesNotContain("PAUSED", Screen("click Resume\nwait 0.3"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioManager.instance.sounds[0].source.isPlaying);
        Assert.Equal(70f, Find<Camera>("MainCamera").fieldOfView);
        Assert.False(Find<Pixelation>("MainCamera").enabled);
        Assert.False(Find<ParticleSystem>("RadioNotes").emission.enabled);

        Assert.Contains("YOU HAVEN'T TAKEN ANY PHOTOS YET", Screen("press Escape\nclick PauseCollections\nwait 1.5"));
        Assert.Contains("PauseTitle: PAUSED", Screen("click CollectionsExit\nwait 0.2"));
        Assert.Contains("Popup_Options", Screen("click PauseOptions\nwait 0.2"));
        Assert.DoesNotContain("PAUSED", Screen("click OptionsClose\nwait 0.2\npress Escape\nwait 0.3"));
        // After exiting to the menu, Continue and Escape pause again in the new session.
        Assert.StartsWith("scenes: Scene_MainMenu\n", Screen("press Escape\nclick ExitToMenu\nwait 1.5"));
        Assert.Contains("PauseTitle: PAUSED", Screen(Continue + "\npress Escape"));
    }

    [Fact]
    public void CollectionsShowTheBirdsAndPhotos()
    {
        Saved(TutorialDone("sparrow", "heron"));
        Photo(1);
        Photo(2);
        string grid = Screen("click Collection\nwait 1.5");
        Assert.Contains("PhotoCount: 2", grid);
        // Splitting on the marker gives one more piece than matches, so the expected count is 3
        // LOCKED birds.
        Assert.Equal(3, grid.Split("BirdItemName: LOCKED").Length - 1);
        Assert.Contains("BirdItemName: Heron", grid);

        // The first bird item opens Sparrow, and its Previous button is hidden.
        string bird = Screen("click BirdItem(Clone)");
        Assert.Contains("BirdName: Sparrow", bird);
        Assert.False(Find<Transform>("BirdPrevious").gameObject.activeSelf);
        Assert.Contains("BirdName: LOCKED\n  BirdSprite: Bird_Locked\n  BirdDescription: ???", Screen("click BirdNext"));
        Assert.Contains("BirdName: Sparrow", Screen("click BirdPrevious"));
        // ShowPrev is called directly on the first bird, which the hidden button would not allow,
        // and it lands on a LOCKED entry.
        Find<BirdViewer>("BirdViewer").ShowPrev();
        Assert.Contains("BirdName: LOCKED", Screen());
        Assert.DoesNotContain("BirdName", Screen("click BirdClose\nwait 0.3"));

        Run("click PhotoTile(Clone)");
        // With two photos, Previous is hidden on the first and Next is hidden on the last.
        Assert.False(Find<Transform>("PhotoPrevious").gameObject.activeSelf);
        Run("click PhotoNext");
        Assert.False(Find<Transform>("PhotoNext").gameObject.activeSelf);
        Assert.True(Find<Transform>("PhotoPrevious").gameObject.activeSelf);
        // Dragging by (0, 40) moves the photo grid up 40; scrolling by 2 moves the bird grid to -2
        // because ScrollRect.OnScroll negates the y delta.
        Run("click PhotoClose\nwait 0.3\ndrag PhotoTile(Clone) 0 40\nscroll BirdItem(Clone) 2");
        Assert.Equal(40f, Find<Transform>("PhotoGridContent").localPosition.y);
        Assert.Equal(-2f, Find<Transform>("BirdGridContent").localPosition.y);
        Assert.StartsWith("scenes: Scene_MainMenu\n", Screen("click CollectionsExit\nwait 0.2"));
    }

    [Fact]
    public void ShareSignsInPostsAndStaysSignedIn()
    {
        Saved(TutorialDone());
        Photo(1);
        string open = "click Collection\nwait 1.5\nclick PhotoTile(Clone)\nclick Share\nwait 0.2";
        // The first Share opens an authorization page through OpenURL.
        Assert.Contains("OpenURL https://social.example/oauth/authorize", Run(open));
        // Submitting with no pin shows ErrorText.
        Assert.Contains("ErrorText", Screen("click SubmitPin"));
        Run("click ErrorOk\nclick Share\nwait 0.2\ntype Pin 1234\nclick SubmitPin");
        Assert.Contains("ShareMessage: [LOOK AT THIS BIRD I PHOTOGRAPHED!]", Screen());
        string shared = Run("type ShareMessage My robin\nclick ShareSend\nwait 0.2\nshow");
        Assert.Contains("StatusUpdateCallback successful", shared);
        Assert.Contains("SuccessText: SHARED!", shared);
        Quit();

        string again = Run(open);
        // After Quit, Share no longer opens the page, so the sign-in was kept in the save.
        Assert.DoesNotContain("OpenURL", again);
        Assert.Contains("ShareMessage: [", Screen());
        Run("click ShareClose\nclick PhotoClose\nclick CollectionsExit\nwait 0.2\nclick RevokeAccess");
        // RevokeAccess empties at, and the next Share opens the page again.
        Assert.Empty(GameSaveManager.Instance.SaveData.at);
        Assert.Contains("OpenURL", Run(open));
    }

    [Fact]
    public void ShareWithAStaleSavedTokenReportsTheFailedUpload()
    {
        SaveData save = TutorialDone();
        // at, ats and dn are all set to the same bytes before the save is written.
        save.at = save.ats = save.dn = Encoding.Unicode.GetBytes("stale");
        Saved(save);
        Photo(1);
        Run("click Collection\nwait 1.5\nclick PhotoTile(Clone)\nclick Share\nwait 0.2");
        bool? sent = null;
        // sent stays null unless SendComplete is raised; Assert.False fails on null as well as on
        // true, so it checks the event came with false.
        EventHandler.Instance.SendComplete += success => sent = success;
        Assert.Contains("Invalid or expired token.", Run("click ShareSend\nwait 0.2"));
        Assert.False(sent);
    }

    [Fact]
    public void KillzoneReturnsToTheMainMenu()
    {
        Saved(TutorialDone());
        // Holding A for 4 s reaches the killzone, which prints the message and then loads the menu
        // after 1.5 s.
        Assert.Contains("You're out of bounds!", Run(Continue + "\nhold A 4"));
        Assert.StartsWith("scenes: Scene_MainMenu\n", Screen("wait 1.5"));
    }

    [Fact]
    public void QuittingSavesAndTheNextRunLoadsThePhotos()
    {
        Saved(TutorialDone());
        Run(Continue + "\npress E\nwait 0.5\npress Space");
        Quit();
        // An empty script starts a run without input, which is enough to load the save and the
        // photos written before Quit.
        Run("");
        Assert.Contains("robin", GameSaveManager.Instance.SaveData.BirdIDs);
        Assert.Equal(1, PhotoLoadingManager.Instance.GetTextureCount());
        string feed = Screen(Continue + "\npress Q");
        Assert.Contains("PostPhoto: texture 500x500", feed);
        Assert.Contains("PostCount: 1", feed);
    }

    [Fact]
    public void CommentImportSkipsBadLines()
    {
        string csv = Path.Combine(DataPath, "comments.csv");
        // Only "Wren,Nice!" is a full line: "no comma" has one field, "a,b,c" has three, and
        // ",Only a comment" has an empty name whose comment is still kept.
        File.WriteAllText(csv, "Wren,Nice!\nno comma\na,b,c\n,Only a comment\n");
        var names = ScriptableObject.CreateInstance<NamesDatabase>();
        names.ImportNewStrings(csv);
        // Ten draws give the random picks a chance to land on any wrongly kept name or comment;
        // the username comes back with a colon appended.
        for (int i = 0; i < 10; i++)
        {
            Assert.Equal("Wren:", names.GetRandomUsername());
            Assert.Contains(names.GetRandomComment(), new[] { "Nice!", "Only a comment" });
        }
    }
}
