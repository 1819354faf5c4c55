/*
 * Checks the stage-one level-select scene: the grid of level buttons the editor lays out, lock
 * state and sprite mode taken from saved progress, paging between two screens of thirty buttons by
 * swipe, and which page opens first for a saved maxCompleteLevel. Each test starts from the empty
 * progress store that the Play constructor leaves. Values saved before Load are the ones the scene
 * reads when it starts.
 */
using UnityEngine;
using Xunit;

public class LevelSelectTests : Play
{
    [Fact]
    public void EditorLaysOutAndClearsLevelButtons()
    {
        Load("stage1");
        Transform buttons = Find("AllLevelButtons").transform;
        // Sixty buttons match the 60-level stage size that Play sets.
        Assert.Equal(60, buttons.childCount);
        Assert.Equal("7", ((TextMesh) buttons.FindChild("s1l7").FindChild("levelNum").GetComponent("TextMesh")).text);
        // Level 31 begins the second page, so its button sits one page width, 6 world units, to
        // the right of level 1. The tolerance absorbs float error.
        Assert.True(Vector2.Distance(Pos("s1l1") + new Vector2(6, 0), Pos("s1l31")) < 0.001f);
        // The grid wraps to a lower row by level 6.
        Assert.True(Pos("s1l6").y < Pos("s1l1").y);
        levelPageEditor editor = Get<levelPageEditor>("LevelPageEditor");
        Assert.Equal(2, editor.totalPage);
        // For this two-page layout the editor draws exactly four gizmo lines.
        Host.drawGizmos();
        Assert.Equal(4, Host.gizmoLines.Count);
        // Outside edit mode clearLevels leaves the buttons in place; only with Host.editMode set
        // does it remove them.
        editor.clearLevels();
        Assert.Equal(60, buttons.childCount);
        Host.editMode = true;
        editor.clearLevels();
        Assert.Equal(0, buttons.childCount);
        // Forty-five levels still need two pages, because one page holds 30 (45 / 30 rounded up is
        // 2).
        editor.levelCount = 45;
        editor.generateLevels();
        Host.editMode = false;
        Assert.Equal(2, editor.totalPage);
    }

    [Fact]
    public void LevelButtonsFollowSavedProgress()
    {
        PlayerPrefs.SetInt("s1l2", 3);
        Load("stage1");
        Assert.False(Get<levelButtonProp>("s1l1").locked);
        Assert.True(PlayerPrefs.HasKey("s1l1"));
        Assert.False(Get<levelButtonProp>("s1l2").locked);
        // The saved value 3 reaches the button sprite's animator as its mode parameter.
        Assert.Equal(3, Host.parameters(((Animator) Find("s1l2").transform.FindChild("levelButtonSprite").GetComponent("Animator")))["mode"]);
        Assert.True(Get<levelButtonProp>("s1l3").locked);
        Assert.True(Anim("s1l3").GetBool("locked"));
        Assert.False(Find("s1l3").transform.FindChild("levelNum").gameObject.activeInHierarchy);
        // Tapping a locked button does nothing: after 60 frames the scene is still stage1.
        Run("tap s1l3", "wait 60");
        Assert.Equal("stage1", Application.loadedLevelName);
        Run("tap s1l2", "wait 60");
        Assert.Equal("s1l2", Application.loadedLevelName);
        // Starting a level records its number and the stage size in buttonInput's static fields.
        Assert.Equal(2, buttonInput.currentLevel);
        Assert.Equal(60, buttonInput.stageLevelCount);
    }

    [Fact]
    public void SwipesPageThroughLevelButtons()
    {
        Load("stage1");
        TextMesh text = (TextMesh) Find("resultInfo").GetComponent("TextMesh");
        // resultInfo shows the last level on the current page over the total, so the first page
        // reads 30/60.
        Assert.Equal("30/60", text.text);
        // An arrow at alpha 0.2 marks a side with no further page; an arrow at full alpha marks
        // one that can be paged to.
        Assert.Equal(0.2f, Get<SpriteRenderer>("ArrowLeft").color.a);
        Assert.Equal(1, Get<SpriteRenderer>("ArrowRight").color.a);
        Run("swipe left", "wait 60");
        Assert.Equal("60/60", text.text);
        // Swiping left shifts the button container one page width, to x -6.
        Assert.Equal(-6, Find("AllLevelButtons").transform.position.x, 1);
        Assert.Equal(1, Get<SpriteRenderer>("ArrowLeft").color.a);
        Assert.Equal(0.2f, Get<SpriteRenderer>("ArrowRight").color.a);
        // A left swipe on the last page is ignored, so paging stops at the final page.
        Run("swipe left", "wait 60");
        Assert.Equal("60/60", text.text);
        // Two right swipes return to the first page, and the second is held at x 0.
        Run("swipe right", "wait 60", "swipe right", "wait 60");
        Assert.Equal("30/60", text.text);
        Assert.Equal(0, Find("AllLevelButtons").transform.position.x, 1);
    }

    [Fact]
    public void FirstPageFollowsMaxCompleteLevel()
    {
        // The first page shown follows the saved maxCompleteLevel: 30 still opens page one, while
        // 45 and 60 fall in levels 31 to 60 and open page two.
        PlayerPrefs.SetInt("maxCompleteLevel", 30);
        Load("stage1");
        Assert.Equal("30/60", Get<TextMesh>("resultInfo").text);
        PlayerPrefs.SetInt("maxCompleteLevel", 45);
        Load("stage1");
        Assert.Equal("60/60", Get<TextMesh>("resultInfo").text);
        PlayerPrefs.SetInt("maxCompleteLevel", 60);
        Load("stage1");
        Assert.Equal("60/60", Get<TextMesh>("resultInfo").text);
        // One more frame after loading the last page, the right arrow shows as dimmed.
        Host.step();
        Assert.Equal(0.2f, Get<SpriteRenderer>("ArrowRight").color.a);
    }
}
