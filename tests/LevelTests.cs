/*
 * Plays stage-one level scenes frame by frame and checks the ball puzzle: swipes slide the ball
 * until a wall with a camera shake, and the tests cover stars, crates, trap buttons, teleports,
 * traps, patrolling enemies, the exit, leaving the screen, the exit menu, the tutorial and the
 * particle pool. Level sets buttonInput.currentLevel before loading the s1lN scene. At compares
 * the ball with a tile's centre. Death and finishing are seen as gameSystem.pause turning true and
 * then a popup sliding into view some frames later.
 */
using UnityEngine;
using Xunit;

// Levels 4 and 2 and 3 use the example's maps A, B and C; level 1 opens the tutorial first.
public class LevelTests : Play
{
    [Fact]
    public void SwipeSlidesTheBallToTheTileBeforeAWall()
    {
        Level(4);
        // A raw touch sequence of began, two moves and ended is fed one frame at a time, so the
        // direction arrow can be checked partway through the drag.
        Commands.Frame(new Touch { position = new Vector2(300, 512), phase = TouchPhase.Began });
        Commands.Frame(new Touch { position = new Vector2(340, 512), deltaPosition = new Vector2(40, 0), phase = TouchPhase.Moved });
        // After 40 pixels of rightward drag the control arrow shows at alpha 0.8 and points at 0
        // degrees.
        Assert.Equal(0.8f, Get<SpriteRenderer>("ControlArrow").color.a);
        Assert.Equal(0, Find("ControlArrow").transform.rotation.eulerAngles.z, 1);
        Commands.Frame(new Touch { position = new Vector2(400, 512), deltaPosition = new Vector2(60, 0), phase = TouchPhase.Moved });
        Commands.Frame(new Touch { position = new Vector2(400, 512), phase = TouchPhase.Ended });
        // The largest camera x offset over 60 frames shows that a shake happened, and the final x
        // of 0 shows that the camera settled back.
        float shake = 0;
        for (int i = 0; i < 60; i++)
        {
            Run("wait 1");
            shake = System.Math.Max(shake, Mathf.Abs(Find("Main Camera").transform.position.x));
        }
        Assert.Equal(0, Get<SpriteRenderer>("ControlArrow").color.a);
        Assert.True(shake > 0.001f);
        Assert.Equal(0, Find("Main Camera").transform.position.x, 3);
        At("tile_7_4");
        Run("swipe up", "wait 60");
        At("tile_7_2");
        // The ball is drawn two sorting orders above the tile it rests on.
        Assert.Equal(Get<SpriteRenderer>("tile_7_2").sortingOrder + 2, Find("playerAni").renderer.sortingOrder);
        Run("swipe left", "wait 60");
        At("tile_1_2");
        // Swiping up from tile_1_2 leaves the ball where it is, because a wall directly ahead
        // blocks the move.
        Run("swipe up", "wait 60");
        At("tile_1_2");
    }

    [Fact]
    public void StarsFillTheTopBar()
    {
        Level(4);
        Run("swipe right", "wait 60");
        Assert.Equal(1, gameSystem.starCount);
        // The collected star, Star2, is removed, while the top bar fills its slots in order,
        // starting with slot one.
        Assert.Null(Find("Star2"));
        Assert.True(Anim("TopBarStar1").GetBool("filled"));
        Assert.False(Anim("TopBarStar2").GetBool("filled"));
        Assert.True(Find("StarParticles").activeInHierarchy);
    }

    [Fact]
    public void CrateBreaksAndTheBallGlidesOntoItsTile()
    {
        Level(4);
        Assert.NotNull(Find("WoodenBox(Clone)"));
        Run("swipe left", "wait 60");
        // Rolling left destroys the crate and starts wood particles, and the ball goes on to rest
        // at tile_1_4.
        Assert.Null(Find("WoodenBox(Clone)"));
        Assert.True(Find("WoodParticles").activeInHierarchy);
        At("tile_1_4");
    }

    [Fact]
    public void TrapButtonClosesTrapsAndTeleportSendsTheBallOn()
    {
        Level(2);
        Run("swipe left", "wait 60", "swipe up", "wait 60");
        At("tile_1_3");
        // Reaching tile_1_3 sets the trap animator's close flag and clears the button's buttonOn.
        // It also removes both colliders, so neither one triggers again.
        Assert.True(((Animator) Find("AllTraps").transform.FindChild("TrapTile(Clone)").GetComponent("Animator")).GetBool("close"));
        Assert.False(Anim("TrapButtonTile").GetBool("buttonOn"));
        Assert.Null(Find("AllTraps").transform.FindChild("TrapTile(Clone)").GetComponent("BoxCollider2D"));
        Assert.Null(Find("TrapButtonTile").GetComponent("BoxCollider2D"));
        // The 90 frames give the teleport time to finish: the game is not paused, the ball sits at
        // tile_7_6, and going back left returns it to tile_1_3.
        Run("swipe right", "wait 90");
        Assert.False(gameSystem.pause);
        At("tile_7_6");
        Run("swipe left", "wait 90");
        At("tile_1_3");
    }

    [Fact]
    public void OpenTrapKillsTheBall()
    {
        Level(2);
        Run("swipe up", "wait 60");
        At("tile_3_3");
        Run("swipe right", "wait 30");
        Assert.True(gameSystem.pause);
        // On death the player is moved to 3000, 2000, well off the board, and player particles
        // start. The game-over popup appears within 90 more frames.
        Assert.Equal(new Vector2(3000, 2000), Pos("Player"));
        Assert.True(Find("PlayerParticles").activeInHierarchy);
        Run("wait 90");
        Assert.True(Shown("GameOverPopup"));
    }

    [Fact]
    public void EnemiesWalkTheirRouteAndKillOnTouch()
    {
        Level(3);
        // The enemy animator's direction changes from 2 to 1 once the enemy reaches tile_7_4.
        // Reaches steps up to 130 frames.
        Assert.Equal(2, Host.parameters(Anim("enemyAni"))["direction"]);
        Assert.True(Reaches("tile_7_4", "Enemy01", 130));
        Assert.Equal(1, Host.parameters(Anim("enemyAni"))["direction"]);
        Assert.True(Reaches("tile_7_2", "Enemy01", 130));
        Run("swipe right", "wait 130");
        Assert.True(gameSystem.pause);
        Run("wait 90");
        Assert.True(Shown("GameOverPopup"));
        Vector2 at = Pos("Enemy01");
        // Die removes the enemy and places EnemyParticles where it stood.
        Get<enemyProp>("Enemy01").Die();
        Assert.Null(Find("Enemy01"));
        Assert.Equal(at, Pos("EnemyParticles"));
    }

    [Fact]
    public void ExitSavesProgressAndOpensFinishPopup()
    {
        // Stored stars of 3 for level 4 and 2 for level 5 survive finishing level 4, so a finish
        // keeps the higher saved score.
        PlayerPrefs.SetInt("s1l4", 3);
        PlayerPrefs.SetInt("s1l5", 2);
        Level(4);
        Run("swipe up", "wait 30");
        Assert.True(gameSystem.pause);
        // At the exit the game pauses, the exit scales up and level music stops before the finish
        // popup slides in.
        Assert.True(Find("ExitHome").transform.localScale.x > 1);
        Assert.False(gameSounds.LevelMusic.audioComp.isPlaying);
        Run("wait 90");
        Assert.True(Shown("FinishPopup"));
        Assert.Equal(3, PlayerPrefs.GetInt("s1l4"));
        Assert.Equal(2, PlayerPrefs.GetInt("s1l5"));
        Assert.Equal(4, PlayerPrefs.GetInt("maxCompleteLevel"));
        Run("tap nextLevel", "wait 60");
        Assert.Equal("s1l5", Application.loadedLevelName);
        Assert.Equal(5, buttonInput.currentLevel);
    }

    [Fact]
    public void FinishKeepsTheBestStarsAndTheLastLevelLeadsOn()
    {
        Level(2);
        // This route ends with one star saved for level 2 and a key created for level 3, which
        // unlocks it.
        Run("swipe left", "wait 60", "swipe up", "wait 60", "swipe right", "wait 90", "swipe left", "wait 90");
        Run("swipe down", "wait 60", "swipe right", "wait 60", "swipe up", "wait 100");
        Assert.True(Shown("FinishPopup"));
        Assert.Equal(1, PlayerPrefs.GetInt("s1l2"));
        Assert.True(PlayerPrefs.HasKey("s1l3"));
        Assert.Equal(2, PlayerPrefs.GetInt("maxCompleteLevel"));
        // Finishing level 60, the stage's last, writes no s1l61 key, and nextLevel opens the stage
        // menu with currentStage moved on to 2.
        Level(60);
        Run("swipe left", "wait 60", "swipe up", "wait 100", "tap nextLevel", "wait 60");
        Assert.False(PlayerPrefs.HasKey("s1l61"));
        Assert.Equal(60, PlayerPrefs.GetInt("maxCompleteLevel"));
        Assert.Equal("stagemenu", Application.loadedLevelName);
        Assert.Equal(2, buttonInput.currentStage);
    }

    [Fact]
    public void LeavingTheScreenEndsTheGame()
    {
        Level(4);
        // This route takes the ball off the screen, which pauses the game and brings up game over.
        // retryGame then reloads the same level with the ball back at its start.
        Run("swipe right", "wait 60", "swipe down", "wait 60", "swipe right", "wait 150");
        Assert.True(gameSystem.pause);
        Assert.True(Shown("GameOverPopup"));
        Run("tap retryGame", "wait 60");
        Assert.Equal("s1l4", Application.loadedLevelName);
        Assert.False(gameSystem.pause);
        At("tile_4_4");
        // Moving the camera 2.5 units left while the ball stays on tile_4_4 does not end the game
        // within two frames.
        Find("Main Camera").transform.position += new Vector3(-2.5f, 0, 0);
        Run("wait 2");
        Assert.False(gameSystem.pause);
    }

    [Fact]
    public void ExitMenuPausesAndDropsSwipes()
    {
        Level(4);
        Run("tap exitMenuPopupButton", "wait 60");
        Assert.True(Shown("ExitPopup"));
        // While ExitPopup is open the game is paused and swipes are dropped, not queued: after the
        // popup closes, the ball is still on tile_4_4 60 frames later.
        Assert.True(gameSystem.pause);
        Run("swipe right", "wait 60");
        At("tile_4_4");
        Run("tap closeExitPopup", "wait 60");
        Assert.False(Shown("ExitPopup"));
        Assert.False(gameSystem.pause);
        Run("wait 60");
        At("tile_4_4");
        Run("swipe right", "wait 60");
        At("tile_7_4");
        Run("tap exitMenuPopupButton", "wait 60", "tap exitToMenu", "wait 60");
        Assert.Equal("mainmenu", Application.loadedLevelName);
    }

    [Fact]
    public void TutorialOpensOnAFirstOpeningOfLevelOne()
    {
        Level(1);
        Run("wait 60");
        Assert.True(Shown("ControlsTutorial"));
        Assert.True(gameSystem.pause);
        Run("tap closePopup", "wait 60");
        Assert.False(Shown("ControlsTutorial"));
        Assert.False(gameSystem.pause);
        // A second load of level 1 shows no tutorial, but closePopupOpenTutorial in the exit menu
        // still opens it and closes the exit popup.
        Level(1);
        Run("wait 60");
        Assert.False(Shown("ControlsTutorial"));
        Run("tap exitMenuPopupButton", "wait 60", "tap closePopupOpenTutorial", "wait 60");
        Assert.False(Shown("ExitPopup"));
        Assert.True(Shown("ControlsTutorial"));
    }

    [Fact]
    public void CaptionAndExitArrow()
    {
        Level(4);
        // The caption is built from currentStage 1 and level 4.
        Assert.Equal("Level 1-4", ((TextMesh) Find("levelInfoTx").GetComponent("TextMesh")).text);
        Assert.NotNull(Find("exitArrowUp"));
        Run("swipe up", "wait 30");
        // exitArrowUp is destroyed once the ball rolls up to the exit.
        Assert.Null(Find("exitArrowUp"));
    }

    [Fact]
    public void PoolReusesAndGrowsParticles()
    {
        Level(4);
        poolSystem pool = Get<poolSystem>("Pool");
        GameObject first = pool.getPoolObject("SmokeParticles");
        GameObject second = pool.getPoolObject("SmokeParticles");
        // Two requests made while the first object is still active return different objects, and
        // the pool grows to 7 entries, with the new one parented under Pool.
        Assert.NotSame(first, second);
        Assert.Equal(7, pool.objects.length);
        Assert.Same(Find("Pool").transform, second.transform.parent);
        Run("wait 62");
        Assert.False(first.activeInHierarchy);
        Assert.False(second.activeInHierarchy);
        // After 62 frames both particle objects have switched off, so the next request reuses the
        // first one. The reused object is active again one frame later.
        Assert.Same(first, pool.getPoolObject("SmokeParticles"));
        Run("wait 1");
        Assert.True(first.activeInHierarchy);
        // An unknown name returns null and logs that name in quotes.
        Assert.Null(pool.getPoolObject("Missing"));
        Assert.Contains(log, line => line.Contains("'Missing'"));
    }
}
