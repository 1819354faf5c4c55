// Example host, doing Unity's part: it builds the scenes and prefabs that the game's scripts look
// up by name (blank sprites stand in for the art), as a designer would lay them out in the editor.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
    public static Action<string> print = Console.WriteLine;

    // Level maps, used in turn by s1l1 … s1l60: # wall, . floor, P player, E exit, A exit area,
    // B crate, * star, T trap, K trap button, O teleport, N enemy, r the enemy's route.
    public static readonly string[][] maps =
    {
        new[] { "#########", "####E####", "#*..A...#", "#.##.##.#", "#B..P..*#", "#.#####.#", "#*.......", "#########" },
        new[] { "#########", "####E####", "####A####", "#K..T..O#", "#..P.#..#", "#########", "#O.....*#", "#########" },
        new[] { "#########", "####E####", "#...A..N#", "#.##.##.#", "#..#..Pr#", "#########" },
    };

    /// <summary>
    /// Set by the first Register call, so prefabs and scenes are added only once.
    /// </summary>
    static bool registered;

    public static void Register()
    {
        if (registered)
        {
            return;
        }
        registered = true;
        Prefabs();
        Add("mainmenu", MainMenu);
        Add("stagemenu", StageMenu);
        // Each scene is registered by name with a builder that runs when the scene loads; the
        // levels are s1l1 to s1l60.
        Add("stage1", LevelSelect);
        for (int i = 1; i <= 60; i++)
        {
            // Copies the loop counter so each closure keeps its own level; capturing i itself
            // would make every level scene build with i's final value, 61.
            int level = i;
            Add("s1l" + level, () => Level(level));
        }
    }

    static void Add(string name, Action build)
    {
        Host.AddScene(name, () =>
        {
            // The load is announced before the builder runs.
            print("scene " + name + " loaded");
            build();
        });
    }

    public static GameObject Obj(string name, GameObject parent, float x, float y, params string[] components)
    {
        GameObject go = new GameObject();
        go.name = name;
        if (parent != null)
        {
            // The parent is set before localPosition, so x and y are relative to the parent;
            // components are then added by name in the order given.
            go.transform.parent = parent.transform;
        }
        go.transform.localPosition = new Vector3(x, y, 0);
        foreach (string component in components)
        {
            go.AddComponent(component);
        }
        return go;
    }

    static GameObject Tagged(GameObject go, string tag, int layer)
    {
        go.tag = tag;
        go.layer = layer;
        return go;
    }

    static SpriteRenderer Art(GameObject go, int pixels)
    {
        SpriteRenderer sr = (SpriteRenderer) go.AddComponent("SpriteRenderer");
        // A blank square texture with a centred pivot at 100 pixels per unit, so N pixels make
        // N/100 units: Art(tile, 60) is 0.6 units wide, the spacing of one tile.
        sr.sprite = Sprite.Create(new Texture2D(pixels, pixels), new Rect(0, 0, pixels, pixels), new Vector2(0.5f, 0.5f), 100);
        return sr;
    }

    static GameObject Box(GameObject go, float size)
    {
        ((BoxCollider2D) go.AddComponent("BoxCollider2D")).size = new Vector2(size, size);
        return go;
    }

    static GameObject Button(string name, GameObject parent, float x, float y, params string[] components)
    {
        // All buttons share layer 13, an Animator, a 1.4×0.6 collider and 60-pixel art; the
        // Untagged tag can be changed afterwards, as StageMenu does.
        GameObject button = Tagged(Obj(name, parent, x, y, components), "Untagged", 13);
        button.AddComponent("Animator");
        ((BoxCollider2D) button.AddComponent("BoxCollider2D")).size = new Vector2(1.4f, 0.6f);
        Art(button, 60);
        return button;
    }

    static void Popup(string name, params string[] buttons)
    {
        // Popups start at y -10, below the camera's view of y -5.12 to 5.12, and carry
        // springLockPos.
        GameObject popup = Obj(name, null, 0, -10, "springLockPos");
        Art(popup, 400);
        for (int i = 0; i < buttons.Length; i++)
        {
            // Buttons are spread 1.6 apart around the popup's centre: three buttons give x -1.6, 0
            // and 1.6, and two give -0.8 and 0.8. The z of -1 puts them in front of the popup art.
            Button(buttons[i], popup, (i - (buttons.Length - 1) / 2f) * 1.6f, 0).transform.localPosition += new Vector3(0, 0, -1);
        }
    }

    static GameObject Camera(params string[] components)
    {
        GameObject cam = Tagged(Obj("Main Camera", null, 0, 0, components), "MainCamera", 0);
        // The camera sits at z -10; an orthographic size of 5.12 over 1024 screen pixels makes one
        // unit 100 pixels, the same scale as the sprites.
        cam.transform.position = new Vector3(0, 0, -10);
        ((Camera) cam.AddComponent("Camera")).orthographicSize = 5.12f;
        // buttonInput is added after any extra camera components the scene asks for.
        cam.AddComponent("buttonInput");
        return cam;
    }

    // Every scene ends with these; gameSounds comes after buttonInput, so a tap on the sound
    // button reaches the volumes in the same frame.
    static void Common()
    {
        Obj("GameSounds", null, 0, 0, "gameSounds");
        Obj("ScreenFader", null, 0, 0, "ScreenFader");
        Obj("ScreenOverBlack", null, 0, 0, "screenOverBlack");
    }

    static void MainMenu()
    {
        Camera();
        ((escInput) Obj("EscInput", null, 0, 0, "escInput").GetComponent("escInput")).popupName = "ExitPopup";
        Obj("MenuSettings", null, 0, 0, "menuSettings");
        Art(Obj("sunshine", null, 0, 0, "sunshineProp"), 300);
        Button("PlayButton", null, 0, 1);
        Button("configButton", null, 2.2f, 4.5f);
        Button("soundButton", null, 2.2f, 3.7f, "modeOnOffButton");
        Button("formatButton", null, 2.2f, 2.9f);
        Button("followFacebook", null, -1.5f, -4.3f);
        Button("followTwitter", null, 1.5f, -4.3f);
        Popup("ResetGamePopup", "resetGame", "closePopup");
        Popup("ExitPopup", "exitGame", "closePopup");
        Common();
    }

    static void StageMenu()
    {
        Camera("escToBack");
        // The stage button's tag replaces the Untagged tag that Button set.
        Button("stage1", null, 0, 1).tag = "stageButton";
        Button("backButton", null, 0, -4.3f);
        Common();
    }

    static void LevelSelect()
    {
        Camera("escToBack");
        levelPageEditor editor = (levelPageEditor) Obj("LevelPageEditor", null, 0, 0, "levelPageEditor").GetComponent("levelPageEditor");
        editor.pageArea = new Vector2(600, 760);
        GameObject info = Obj("PageInfo", null, 0, -3.4f);
        Obj("resultInfo", info, 0, 0, "TextMesh");
        Art(Obj("ArrowLeft", info, -2, 0), 40);
        Art(Obj("ArrowRight", info, 2, 0), 40);
        Button("backButton", null, 0, -4.3f);
        // generateLevels runs with Host.editMode set, under which Application.isPlaying is false,
        // as in the editor; the flag is cleared right after it.
        Host.editMode = true;
        editor.generateLevels();
        Host.editMode = false;
        Common();
    }

    static void Level(int level)
    {
        Camera("cameraProp");
        Obj("GameSystem", null, 0, 0, "gameSystem");
        Obj("GameInput", null, 0, 0, "gameInput");
        GameObject pool = Obj("Pool", null, 0, 0, "poolSystem");
        ((poolSystem) pool.GetComponent("poolSystem")).willGrow = true;
        foreach (string kind in new[] { "StarParticles", "WoodParticles", "TeleportParticles", "SmokeParticles", "PlayerParticles", "EnemyParticles" })
        {
            // Each particle kind is a child of Pool, tagged with its own name and given a lifeTime
            // of 1; star and player particles get a Sparkle child, and wood particles get a chip
            // child.
            GameObject particles = Tagged(Obj(kind, pool, 0, 0, "Renderer", "ParticleSystem", "suicideTime"), kind, 0);
            ((suicideTime) particles.GetComponent("suicideTime")).lifeTime = 1;
            if (kind == "StarParticles" || kind == "PlayerParticles")
            {
                Obj("Sparkle", particles, 0, 0, "Renderer");
            }
            if (kind == "WoodParticles")
            {
                Obj("chip", particles, 0, 0, "Renderer");
            }
        }
        // Maps are reused in turn: level 1 uses maps[0], level 3 uses maps[2], level 4 uses
        // maps[0] again, and level 60 uses maps[2], since 59 % 3 is 2.
        BuildMap(maps[(level - 1) % maps.Length]);
        Art(Obj("ControlArrow", null, 0, 0, "controlArrowProp"), 40);
        for (int i = 1; i <= 3; i++)
        {
            ((topBarStarProp) Obj("TopBarStar" + i, null, -2.6f + 0.6f * i, 4.6f, "Animator", "topBarStarProp").GetComponent("topBarStarProp")).starNum = i;
        }
        // The text object is made a child of LevelInfo.
        Obj("levelInfoTx", Obj("LevelInfo", null, 0, 3.9f, "levelInfoProp"), 0, 0, "TextMesh");
        Button("exitMenuPopupButton", null, 2.2f, 4.6f);
        Popup("FinishPopup", "nextLevel", "retryGame", "exitToMenu");
        Popup("GameOverPopup", "retryGame", "exitToMenu");
        Popup("ExitPopup", "exitToMenu", "closeExitPopup", "closePopupOpenTutorial");
        Popup("ControlsTutorial", "closePopup");
        Common();
    }

    // Tiles are named tile_{column}_{row}; things are put on them with tileProperties' Set…Tile
    // calls, and the enemy's route with enemyProp.AddObjectMoveList, as in the editor.
    static void BuildMap(string[] map)
    {
        GameObject board = Obj("Board", null, 0, 0);
        List<KeyValuePair<char, tileProperties>> tiles = new List<KeyValuePair<char, tileProperties>>();
        for (int row = 0; row < map.Length; row++)
        {
            for (int column = 0; column < map[row].Length; column++)
            {
                char kind = map[row][column];
                // Tiles are 0.6 apart, with column 4 at x 0 and y falling by row: row 0 is at y
                // 2.1 and row 7 at -2.1. An 'A' tile is tagged ExitArea and the rest are tagged
                // Tile, all on layer 8.
                GameObject tile = Tagged(Obj("tile_" + column + "_" + row, board, (column - 4) * 0.6f, (3.5f - row) * 0.6f, "tileProperties"), kind == 'A' ? "ExitArea" : "Tile", 8);
                // sortingOrder grows by 10 a row, so lower rows draw over higher ones.
                Art(tile, 60).sortingOrder = row * 10;
                Box(tile, 0.6f);
                tiles.Add(new KeyValuePair<char, tileProperties>(kind, (tileProperties) tile.GetComponent("tileProperties")));
                if (kind == 'A')
                {
                    // The arrow is placed 0.3 above the exit-area tile; Board is at the origin, so
                    // the tile's world position works as a local one.
                    Art(Obj("exitArrowUp", board, tile.transform.position.x, tile.transform.position.y + 0.3f), 30);
                }
            }
        }
        // The Set…Tile calls start only after every tile of the map exists.
        foreach (KeyValuePair<char, tileProperties> tile in tiles)
        {
            // '.', 'A' and 'r' have no case and stay plain tiles.
            switch (tile.Key)
            {
                case '#': tile.Value.SetWallTile(); break;
                case 'P': tile.Value.SetPlayerTile(); break;
                case 'E': tile.Value.SetExitHomeTile(); break;
                case 'B': tile.Value.SetWoodenBoxTile(); break;
                case '*': tile.Value.SetStarTile(); break;
                case 'T': tile.Value.SetTrapTile(); break;
                case 'K': tile.Value.SetTrapButtonTile(); break;
                case 'O': tile.Value.SetTeleportTile(); break;
                case 'N': tile.Value.SetEnemy01Tile(); break;
            }
        }
        // Route tiles are taken in reading order, row by row and left to right, after the pass
        // above. They are handed to the object found by the name Enemy01, which is the enemy
        // prefab's name.
        foreach (KeyValuePair<char, tileProperties> tile in tiles)
        {
            if (tile.Key == 'r')
            {
                ((enemyProp) GameObject.Find("Enemy01").GetComponent("enemyProp")).AddObjectMoveList(tile.Value.gameObject);
            }
        }
    }

    static void Prefabs()
    {
        // Player and Enemy01 share one shape: a 0.3 collider, rayCasting, and 30-pixel animation
        // and shadow children, with the shadow 0.1 below. They differ in tag and main script.
        GameObject player = Box(Tagged(Obj("Player", null, 0, 0, "playerProp", "rayCasting"), "Player", 0), 0.3f);
        Art(Obj("playerAni", player, 0, 0, "Animator"), 30);
        Art(Obj("characterShadow", player, 0, -0.1f), 30);
        Host.AddResource("Player", player);

        GameObject enemy = Box(Tagged(Obj("Enemy01", null, 0, 0, "enemyProp", "rayCasting"), "Enemy", 0), 0.3f);
        Art(Obj("enemyAni", enemy, 0, 0, "Animator"), 30);
        Art(Obj("characterShadow", enemy, 0, -0.1f), 30);
        Host.AddResource("Enemy01", enemy);

        GameObject star = Box(Tagged(Obj("Star", null, 0, 0), "Star", 0), 0.3f);
        foreach (string part in new[] { "star", "star_light", "characterShadow" })
        {
            Art(Obj(part, star, 0, 0), 30);
        }
        Host.AddResource("Star", star);

        // Thing art is size × 100 pixels, so each sprite matches its collider: 0.6 gives 60 pixels
        // and 0.4 gives 40.
        Thing("Wall", "Wall", 9, 0.6f);
        Thing("WoodenBox", "WoodenBox", 12, 0.6f);
        Thing("ExitHome", "Finish", 10, 0.6f, "lockSpringScale");
        Thing("TrapTile", "Trap", 11, 0.5f, "Animator");
        Thing("TrapButtonTile", "TrapButton", 12, 0.4f, "Animator", "trapButtonProp");
        Thing("Teleport", "Teleport", 12, 0.4f);

        // The level button prefab is stored under gui/LevelButton, on layer 13 like the menu
        // buttons.
        GameObject levelButton = Box(Tagged(Obj("LevelButton", null, 0, 0, "Animator", "levelButtonProp"), "levelButton", 13), 0.8f);
        Obj("levelNum", levelButton, 0, 0, "TextMesh");
        Art(Obj("levelButtonSprite", levelButton, 0, 0, "Animator"), 80);
        Host.AddResource("gui/LevelButton", levelButton);
    }

    static void Thing(string name, string tag, int layer, float size, params string[] components)
    {
        GameObject thing = Box(Tagged(Obj(name, null, 0, 0, components), tag, layer), size);
        Art(thing, (int) (size * 100));
        Host.AddResource(name, thing);
    }
}
