// The hacker prefab: the puzzle player's scripts with their tuning values, the jewel board, the HUD
// with its skin and pictures, and the Minimap child whose camera draws the node legend. The board is
// 8 x 8 jewels of 64 px from (60, 330), the place the HUD's countdown pictures cover; the progress bar
// lies above it and the main button to its right, clear of the team's item bar at the bottom.
using UnityEngine;

public static class HackerPrefab
{
    /// <summary>
    /// Builds one hacker prefab and returns it; GameLevel.Build stores the result as
    /// NetworkMainGameStart.hackerPrefab.
    /// </summary>
    public static GameObject Build()
    {
        GameObject hacker = new GameObject("Hacker");
        Host.MakePrefab(hacker);
        // The hacker is given "PuzzlePlayer", not the "GameModePlayer" the pilot gets, which is
        // one of the names the pilot's missile launcher lists in targetableTagNames.
        PlayerParts.Add(hacker, "PuzzlePlayer");

        NetworkPuzzlePlayerScript player = hacker.AddComponent<NetworkPuzzlePlayerScript>();
        player.ProgressDropRate = 0.5f;
        player.HighDamageThreshold = 20f;
        player.DamageModifier = 0.5f;
        player.HighDamageModifier = 1f;
        player.DamageIncreasePerLevel = 0.1f;
        player.ShotCooldownPeriod = 3;
        player.LockedInPeriod = 5;
        player.BreakoutGracePeriod = 10;
        player.LockoutLength = 10;
        player.RetreatLength = 5;
        player.LogoutLength = 3;
        player.pointsMultiplier = 1f;
        player.LevelScoreMultiplier = 1f;
        player.BaseLevelPoint = 30;
        player.LevelPointModifier = 10;
        player.LevelCap = 10;
        player.BootedLevelDrop = 2;
        player.LevelingLength = 2;
        player.progressBarUpdateSpeed = 0.5f;
        player.itemCollectSound = Art.Clip("HackerItemCollect");
        player.levelUpSound = Art.Clip("HackerLevelUp");
        player.levelDownSound = Art.Clip("HackerLevelDown");
        player.logoutSound = Art.Clip("HackerLogout");
        player.loginSound = Art.Clip("HackerLogin");
        player.bootedSound = Art.Clip("HackerBooted");
        player.matchSound = Art.Clip("HackerMatch");

        HackerGui gui = hacker.AddComponent<HackerGui>();
        // The skin carries a single custom style, HackerLevelUp_1, which Art.Skin builds with a
        // placeholder background of the same name.
        gui.hackerGUISkin = Art.Skin("HackerLevelUp_1");
        gui.defaultGuiStyle = Art.Style("ProgressBar");
        // The progress bar spans x 60 to 572 (60 + 512) and y 280 to 320. That makes it exactly as
        // wide as the board below it (8 × 64 = 512 px from x 60), and it ends 10 px above the
        // board's top at y 330.
        gui.progressBarPosX = 60;
        gui.progressBarPosY = 280;
        gui.progressBarWidth = 512;
        gui.progressBarHeight = 40;
        gui.progressBarImage = Art.Texture("ProgressBar");
        gui.loggedinBaseImageRed = Art.Texture("HackerLoggedInBaseRed");
        gui.LoggedinBaseImageBlue = Art.Texture("HackerLoggedInBaseBlue");
        gui.LoggedinOverlayImageRed = Art.Texture("HackerLoggedInOverlayRed");
        gui.LoggedinOverlayImageBlue = Art.Texture("HackerLoggedInOverlayBlue");
        gui.LoggedoutBaseImageRed = Art.Texture("HackerLoggedOutBaseRed");
        gui.LoggedoutBaseImageBlue = Art.Texture("HackerLoggedOutBaseBlue");
        gui.LoggedoutOverlayImageRed = Art.Texture("HackerLoggedOutOverlayRed");
        gui.LoggedoutOverlayImageBlue = Art.Texture("HackerLoggedOutOverlayBlue");
        gui.FightingOverlayImageRed = Art.Texture("HackerFightingOverlayRed");
        gui.FightingOverlayImageBlue = Art.Texture("HackerFightingOverlayBlue");
        gui.HackerFightWinImage = Art.Texture("HackerFightWin");
        gui.HackerBootedImage = Art.Texture("HackerBooted");
        // Three countdown pictures, named HackerCountDown0, HackerCountDown1 and HackerCountDown2
        // by Art.Textures.
        gui.HackerFightCountDownImages = Art.Textures("HackerCountDown", 3);
        gui.RedBaseTag = Art.Texture("RedBaseTag");
        gui.BlueBaseTag = Art.Texture("BlueBaseTag");
        gui.RedMidTag = Art.Texture("RedMidTag");
        gui.BlueMidTag = Art.Texture("BlueMidTag");
        gui.RedUnlockTag = Art.Texture("RedUnlockTag");
        gui.BlueUnlockTag = Art.Texture("BlueUnlockTag");
        // The main button spans x 600 to 760 and y 250 to 350. It starts 28 px right of the
        // board's right edge at 572, and its height covers both the progress bar and the board's
        // first row (330 to 350).
        gui.MainButtonPosX = 600;
        gui.MainButtonPosY = 250;
        gui.MainButtonWidth = 160;
        gui.MainButtonHeight = 100;
        gui.LevelPanelStyle = Art.Style("LevelPanel");
        gui.LogoutButtonNormalStyle = Art.Style("LogoutButtonNormal");
        gui.LogoutButtonAttackedStyle = Art.Style("LogoutButtonAttacked");
        gui.LogoutButtonRefreshStyle = Art.Style("LogoutButtonRefresh");
        gui.ChallengerNameStyle = Art.Style("ChallengerName");
        gui.BlinkButtonStyle = Art.Style("BlinkButton");
        gui.DamageOverlayStyle = Art.Style("DamageOverlay");
        // The lock blink period is the same 0.5 as the board's _blinkFrequency set below.
        gui._lockBlinkPeriod = 0.5f;

        Bejeweled board = hacker.AddComponent<Bejeweled>();
        // The board keeps the HUD built above, so this assignment needs gui to exist first, which
        // is why the HUD is added before the board.
        board._gui = gui;
        board.defaultGuiStyle = Art.Style("Jewel");
        // With 8 jewels of 64 px, the board covers x 60 to 572 and y 330 to 842. That ends 33 px
        // above the item bar background that GameLevel places at y 875.
        board.jewelSize = 64;
        board.boardSize = 8;
        board.boardPosX = 60;
        board.boardPosY = 330;
        // There is one image per JewelType name. The loop uses the index as the enum value, so
        // each texture is named Jewel plus its member's name as long as the members are numbered
        // 0, 1, 2 and so on without gaps; an index with no member would be named after its number.
        board.jewelImages = new Texture2D[System.Enum.GetNames(typeof(JewelType)).Length];
        for (int i = 0; i < board.jewelImages.Length; i++)
            board.jewelImages[i] = Art.Texture("Jewel" + (JewelType)i);
        board.jewelGlowImage = Art.Texture("JewelGlow");
        board.highlightImage = Art.Texture("JewelHighlight");
        board.jewelLockImage = Art.Texture("JewelLock");
        board._blinkFrequency = 0.5f;

        // This element is left at its defaults: unlike the pilot's element, it gets no display
        // type, team textures or orientation.
        hacker.AddComponent<MiniMapElement>();

        GameObject minimap = new GameObject("Minimap");
        minimap.transform.parent = hacker.transform;
        Camera camera = minimap.AddComponent<Camera>();
        camera.orthographic = true;
        // Orthographic size is half the view height, so this camera sees 100 world units top to
        // bottom. That is half the 200 seen by GameLevel's WorldCamera, whose size is 100.
        camera.orthographicSize = 50f;
        // A 90° pitch turns the camera's forward axis straight down, relative to the hacker's own
        // rotation.
        camera.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
        MinimapGui map = minimap.AddComponent<MinimapGui>();
        // Legend entries are 32 × 32 px, half the size of the board's 64 px jewels.
        map.legendSizeW = 32;
        map.legendSizeH = 32;
        map.HackerSelfIcon = Art.Texture("HackerSelfIcon");
        map.HackerTurretIconRed = Art.Texture("HackerTurretIconRed");
        map.HackerTurretIconBlue = Art.Texture("HackerTurretIconBlue");
        map.HackerTurretIconNone = Art.Texture("HackerTurretIconNone");
        map.HackerTurretRangeIcon = Art.Texture("HackerTurretRange");
        map.RedHackerNodeIcon = Art.Texture("RedHackerNodeIcon");
        map.BlueHackerNodeIcon = Art.Texture("BlueHackerNodeIcon");
        map.RedBaseLegendImage = Art.Texture("RedBaseLegend");
        map.BlueBaseLegendImage = Art.Texture("BlueBaseLegend");
        map.NeutralBaseLegendImage = Art.Texture("NeutralBaseLegend");
        map.SoldierIconRed = Art.Texture("SoldierIconRed");
        map.SoldierIconBlue = Art.Texture("SoldierIconBlue");
        map.PilotIconRed = Art.Texture("PilotIconRed");
        map.PilotIconBlue = Art.Texture("PilotIconBlue");
        map.HackerIconRed = Art.Texture("HackerIconRed");
        map.HackerIconBlue = Art.Texture("HackerIconBlue");
        map.OwnBaseStyle = Art.Style("OwnBase");
        map.EnemyBaseStyle = Art.Style("EnemyBase");
        map.OwnMiddleStyle = Art.Style("OwnMiddle");
        map.EnemyMiddleStyle = Art.Style("EnemyMiddle");
        map.UnderlyStyleRed = Art.Style("UnderlyRed");
        map.UnderlyStyleBlue = Art.Style("UnderlyBlue");
        map.UnderlyStyleNone = Art.Style("UnderlyNone");
        map.LockedoutStyle = Art.Style("Lockedout");
        map.LockedStyle = Art.Style("Locked");
        map.UnlockedStyleYours = Art.Style("UnlockedYours");
        map.UnlockedStyleTheirs = Art.Style("UnlockedTheirs");
        map.PlayerNameStyle = Art.Style("PlayerName");
        return hacker;
    }
}
