/*
 * Drives the game scene end to end through the GameTest helpers, then checks the static state
 * shared in GameContext and the state of the components. StartGame loads a level and returns the
 * player. Run sends text commands and returns a reply: "stick angle seconds", "tap button", "wait
 * seconds", "call Type.Method", "set field value" and "load scene". Place puts an object on a grid
 * cell, and All, One, Named, CellOf and BlastCells look objects up. The tests rely on the opening
 * layout: the player on (1,1), a brick on (1,4), pillars such as (2,2), a door on (5,1) and an
 * enemy in row 9. A cell (i, j) sits at x = 0.4·j and y = −0.4·i.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : GameTest
{
    [Theory]
    [InlineData(0)]
    [InlineData(15)]
    [InlineData(30)]
    [InlineData(45)]
    public void EachSeasonDrawsItsLevel(int level)
    {
        // Every cell of the live map must match the stored layout for this level, and must have a
        // background object and an object named for its kind.
        StartGame(level);
        for (int i = 0; i < GameContext.maxI; i++)
            for (int j = 0; j < GameContext.maxJ; j++)
            {
                Assert.Equal(GameContext.mapLevel[level, i, j], GameContext.map[i, j]);
                Assert.NotNull(GameScreenControl.Instance.GetObjectBG(i, j));
                Assert.NotNull(Named("Dw4dQg==", i, j));
            }
        // A brick, a pillar, the border and the start cell, named for their kind and sorted by row.
        Assert.Equal(1, Named("CxsID0U=", 1, 4).GetComponent<Renderer>().sortingOrder);
        Assert.NotNull(Named("FwEJBxYGHw4XQg==", 2, 2));
        Assert.NotNull(Named("FwEJBxYGHw4XQg==", 0, 0));
        // The start cell (1,1) holds neither a brick nor a pillar, so the player can stand and
        // bomb there.
        Assert.Null(Named("CxsID0U=", 1, 1));
        Assert.Null(Named("FwEJBxYGHw4XQg==", 1, 1));
        Assert.Equal(2, Named("FwEJBxYGHw4XQg==", 2, 2).GetComponent<Renderer>().sortingOrder);
    }

    [Fact]
    public void TheJoystickWalksTheGridAndStopsAtABrick()
    {
        PlayerControler player = StartGame();
        // Angle 90 walks right along j. Half a second from (1,1) reaches j = 3 at y = −0.4 (row
        // 1).
        Run("stick 90 0.5");
        Assert.Equal(3, player.posBoom.j);
        Assert.Equal(-0.4f, player.transform.position.y, 3);
        Assert.Equal(Animator.StringToHash(D("CwsBBzoABAYGFg==")), player.GetComponent<Animator>().state);
        // Holding right for another second runs into the brick on (1,4), so the speed drops to 0
        // and j stays at 3.
        Run("stick 90 1");
        Assert.Equal(0f, GameContext.speedPlayer);
        Assert.Equal(3, player.posBoom.j);
        // Angle 180 walks down. The speed comes back to curSpeed, and at (2,3) x = 0.4·3 = 1.2.
        Run("stick 180 0.3");
        Assert.Equal(player.curSpeed, GameContext.speedPlayer);
        Assert.Equal((2, 3), (player.posBoom.i, player.posBoom.j));
        Assert.Equal(1.2f, player.transform.position.x, 3);
        // −132 points down and to the left, and the row still rises to 3.
        Run("stick -132 0.3");
        Assert.Equal(3, player.posBoom.i);
    }

    [Fact]
    public void ABombAheadBarsTheWay()
    {
        PlayerControler player = StartGame();
        Run("tap ButtonBoom");
        // Standing on (1,2) and pushing left, the player is held on j = 2 by the bomb on (1,1).
        Place(player, 1, 2);
        Run("stick -90 0.5");
        Assert.Equal(2, player.posBoom.j);
        // With powerUpTriggerBomb set, the same push walks into the bomb's cell.
        GameContext.powerUpTriggerBomb = true;
        Run("stick -90 0.3");
        Assert.Equal(1, player.posBoom.j);
    }

    [Fact]
    public void TheBombButtonPlacesABombOnThePlayersCell()
    {
        StartGame();
        Run("tap ButtonBoom");
        BoomPlayer bomb = Assert.Single(All<BoomPlayer>());
        Run("wait 0.05");
        Assert.Equal((1, 1), (bomb.curI, bomb.curJ));
        Assert.Equal((1, 1), CellOf(bomb));
        // A placed bomb marks its cell with 36 and uses up the one bomb the game starts with.
        Assert.Equal(36, GameContext.map[1, 1]);
        Assert.Equal(0, GameContext.numberInitBom);
    }

    [Fact]
    public void ATouchOnTheBombButtonPlacesOneBomb()
    {
        PlayerControler player = StartGame();
        GameContext.numberInitBom = 2;
        // A touch at (60,60) that begins, holds while the player moves to (1,2), then ends as the
        // button is tapped, yields one bomb on (1,1). Of the two bombs, only one is used.
        var touch = new Touch { position = new Vector2(60, 60), phase = TouchPhase.Began };
        Input.touches = new[] { touch };
        Run("wait 0.02");
        touch.phase = TouchPhase.Stationary;
        Input.touches = new[] { touch };
        Place(player, 1, 2);
        touch.phase = TouchPhase.Ended;
        Input.touches = new[] { touch };
        Run("tap ButtonBoom");
        Input.touches = new Touch[0];
        Assert.Equal((1, 1), CellOf(Assert.Single(All<BoomPlayer>())));
        Assert.Equal(1, GameContext.numberInitBom);
    }

    [Fact]
    public void NoBombWithoutBombsLeftOrOnACellThatIsNotFloor()
    {
        StartGame();
        // The second tap lands on the bomb's own cell with no bombs left, and makes nothing.
        Run("tap ButtonBoom");
        Run("tap ButtonBoom");
        Assert.Single(All<BoomPlayer>());
        // Even with a bomb in hand, the cell holds 36 rather than floor, so the count stays at 1.
        GameContext.numberInitBom = 1;
        Run("tap ButtonBoom");
        Assert.Single(All<BoomPlayer>());
        Assert.Equal(1, GameContext.numberInitBom);
    }

    [Fact]
    public void TheBombGoesOffAfterItsLifetime()
    {
        PlayerControler player = StartGame();
        Run("tap ButtonBoom");
        BoomPlayer bomb = One<BoomPlayer>();
        Run("wait 0.05");
        // While the player still stands on the bomb, boomTriggerPlayer is set. Stepping off clears
        // it and makes the bomb's collider solid.
        Assert.True(GameContext.boomTriggerPlayer);
        Place(player, 3, 1);
        Assert.False(GameContext.boomTriggerPlayer);
        Assert.False(bomb.GetComponent<BoxCollider>().isTrigger);
        Run("wait 2");
        // After 2 s the bomb goes off: its tag changes, the cell returns to 0 and the bomb is
        // handed back.
        Assert.Equal(D("DAcMDA0QAgw="), bomb.tag);
        Assert.Equal(0, GameContext.map[1, 1]);
        Assert.Equal(1, GameContext.numberInitBom);
        // At the starting range the blast reaches one cell per arm. (0,1) and (1,0) are border,
        // and the bomb's own cell is not in the set.
        Assert.Equal(new[] { (1, 2), (2, 1) }.ToHashSet(), BlastCells());
        Run("wait 1");
        Assert.Empty(All<BoomPlayer>());
        Assert.Empty(All<nhanhbom>());
        // The player waited on (3,1), out of reach, so all three lives remain.
        Assert.Equal(3, GameContext.NUMBER_LIVES_PLAYER);
    }

    [Fact]
    public void BlastArmsStopAtWallsItemsAndTheEdge()
    {
        PlayerControler player = StartGame();
        // typeBomPlayer is the blast range. From (1,2), with range 3: right reaches (1,3), and the
        // brick on (1,4) is hit and ends that arm. Left reaches (1,1), then the border. Up is
        // border, and down is the pillar on (2,2).
        GameContext.typeBomPlayer = 3;
        Place(player, 1, 2);
        Run("tap ButtonBoom");
        Place(player, 3, 1);
        Run("wait 2.1");
        // Right: (1,3), then the brick at (1,4) ends the arm; left: (1,1) and the edge; down: a pillar.
        Assert.Equal(new[] { (1, 1), (1, 3), (1, 4) }.ToHashSet(), BlastCells());
        // The piece on the brick has its collider switched off.
        Assert.False(All<nhanhbom>().Single(b => CellOf(b) == (1, 4)).GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void RemoteBombsWaitForTheRemoteButton()
    {
        PlayerControler player = StartGame();
        // After ActiveRemoteBomb, a bomb outlives its usual 2 s and still marks its cell 3 s on.
        Run("call ShopManager.ActiveRemoteBomb");
        Run("tap ButtonBoom");
        Place(player, 3, 1);
        Run("wait 3");
        BoomPlayer bomb = Assert.Single(All<BoomPlayer>());
        Assert.Equal(36, GameContext.map[1, 1]);
        // DeactivateRemoteBomb clears the flag, hides the remote button and sets off the waiting
        // bomb at once.
        Run("call ShopManager.DeactivateRemoteBomb");
        Assert.False(GameContext.isRemoteBomb);
        Assert.False(One<ShopManager>().btnRemoteBomb.activeSelf);
        Assert.Equal(D("DAcMDA0QAgw="), bomb.tag);
        Assert.Equal(0, GameContext.map[1, 1]);
    }

    [Fact]
    public void BonusItemsArePickedUpByTheirIndex()
    {
        PlayerControler player = StartGame();
        Place(player, 3, 1);
        // Three seconds walking right along row 3 collects every bonus. Once the item power-up is
        // picked up, the brick on (3,13) no longer stops the walk.
        Run("stick 90 3");
        Assert.Empty(All<ItemBonus>());
        Assert.True(player.posBoom.j > 13, "walked through the brick at (3,13)");
        // Each kind of bonus raised its value once: bombs 1→2, range 1→2, remote on, speed to
        // 1.92, and both pass-through power-ups.
        Assert.Equal(2, GameContext.numberInitBom);
        Assert.Equal(2, GameContext.typeBomPlayer);
        Assert.True(GameContext.isRemoteBomb);
        Assert.True(One<ShopManager>().btnRemoteBomb.activeSelf);
        Assert.Equal(1.92f, GameContext.speedPlayer, 3);
        Assert.True(GameContext.powerUpTriggerBomb);
        Assert.True(GameContext.powerUpTriggerItem);
        // The objects of index 2 are left on the bricks layer.
        Assert.All(All<ItemMapClassic>().Where(w => w.index == 2), w => Assert.Equal(Scenes.BricksLayer, w.gameObject.layer));
    }

    [Fact]
    public void BonusesStopAtTheirCaps()
    {
        PlayerControler player = StartGame();
        // At 5 bombs, range 5 and the top speed, the same bonuses change nothing.
        GameContext.numberInitBom = 5;
        GameContext.typeBomPlayer = 5;
        player.curSpeed = GameContext.maxSpeedPlayer;
        Place(player, 3, 1);
        Run("stick 90 1.2");
        Assert.Equal(5, GameContext.numberInitBom);
        Assert.Equal(5, GameContext.typeBomPlayer);
        Assert.Equal(GameContext.maxSpeedPlayer, GameContext.speedPlayer);
    }

    [Fact]
    public void ABlastKillsThePlayerWhoComesBackWithOneLifeLess()
    {
        PlayerControler player = StartGame();
        // The bomb count the player comes back with is 2, matching the curNumberBoom set here.
        player.curNumberBoom = 2;
        Run("tap ButtonBoom");
        Place(player, 1, 2);
        // The player stands on (1,2) inside the blast, so after 2.6 s the object is gone. Unity's
        // bool conversion reads false for a destroyed object.
        Run("wait 2.6");
        Assert.False(player);
        Assert.Equal(2, GameContext.NUMBER_LIVES_PLAYER);
        // The new player is a fresh Instance on (1,1), with one life fewer and the death flag
        // cleared.
        PlayerControler reborn = PlayerControler.Instance;
        Assert.Equal((1, 1), CellOf(reborn));
        Assert.Equal(2, GameContext.numberInitBom);
        Assert.False(GameContext.playerDie);
        Run("wait 0.05");
        // A moment after rebirth, the shield is switched on.
        Assert.True(GameContext.isShield);
        Assert.True(reborn.shield.activeSelf);
    }

    [Fact]
    public void APlayerKilledByAnEnemyWhileTheJoystickIsHeldComesBackAndWalks()
    {
        StartGame();
        // The blast on the door sends an enemy out at (5,1), into the player walking down.
        var replies = new[] { "set GameContext.isShield False", "stick 180 0.8", "tap ButtonBoom", "stick 0 0.8", "wait 3.5", "stick 180 3" }
            .Select(Run).ToList();
        Assert.Equal(2, GameContext.NUMBER_LIVES_PLAYER);
        PlayerControler reborn = PlayerControler.Instance;
        Assert.Equal((1, 1), CellOf(reborn));
        replies.Add(Run("stick 90 0.5"));
        // Holding the stick after rebirth moves the new player off (1,1).
        Assert.NotEqual((1, 1), CellOf(reborn));
        Assert.DoesNotContain(replies, r => r.StartsWith("error"));
    }

    [Fact]
    public void AnEnemyOnTheLastLifeEndsTheGame()
    {
        PlayerControler player = StartGame();
        // With no lives left, touching the enemy ends the game and loads the scene named by the D
        // value.
        GameContext.NUMBER_LIVES_PLAYER = 0;
        Run("wait 1.5");
        Place(player, CellOf(One<MoveEnemy>()).Item1, CellOf(One<MoveEnemy>()).Item2);
        Run("wait 0.6");
        Assert.True(GameContext.gameOver);
        Assert.Equal(D("MRsMBQA="), Application.loadedLevelName);
    }

    [Fact]
    public void TheShieldOnDemandSavesThePlayerFor20Seconds()
    {
        PlayerControler player = StartGame();
        Run("wait 1.5");
        // StartProtectPlayer shields the player, so sharing the enemy's cell costs no life.
        Run("call PlayerControler.StartProtectPlayer");
        Assert.True(player.shield.activeSelf);
        Place(player, CellOf(One<MoveEnemy>()).Item1, CellOf(One<MoveEnemy>()).Item2);
        Run("wait 0.5");
        Assert.True(player);
        Assert.Equal(3, GameContext.NUMBER_LIVES_PLAYER);
        Place(player, 1, 1);
        // 0.5 s plus 19.5 s makes the 20 s the shield lasts, after which the flag and the object
        // are both off.
        Run("wait 19.5");
        Assert.False(GameContext.isShield);
        Assert.False(player.shield.activeSelf);
        // Stopped, the shield is never taken down.
        Run("call PlayerControler.StartProtectPlayer");
        Run("call PlayerControler.StopProtectPlayer");
        Run("wait 20.1");
        Assert.True(GameContext.isShield);
    }

    [Fact]
    public void TheDoorWinsOnlyOnceNoEnemyIsLeft()
    {
        PlayerControler player = StartGame();
        // Reaching the door while an enemy lives is no win.
        Place(player, 5, 1);
        Assert.False(GameContext.gameWin);
        UnityEngine.Object.Destroy(One<MoveEnemy>().gameObject);
        // Stepping off and back onto the door, with the only enemy destroyed, wins and loads the
        // next level.
        Place(player, 3, 1);
        Place(player, 5, 1);
        Assert.True(GameContext.gameWin);
        Assert.True(GameContext.isNextLevel);
        Assert.Equal(D("MRsMBQA="), Application.loadedLevelName);
    }

    [Fact]
    public void ABlastOnTheDoorSendsAnEnemyOut()
    {
        PlayerControler player = StartGame();
        // Range 2 from (3,1) reaches the door on (5,1). The new enemy appears only about a second
        // after the blast, not at 2 s.
        GameContext.typeBomPlayer = 2;
        Place(player, 3, 1);
        Run("tap ButtonBoom");
        Place(player, 1, 3);
        Run("wait 2");
        Assert.Single(All<MoveEnemy>());
        Run("wait 1.1");
        Assert.Equal(2, All<MoveEnemy>().Length);
        Assert.Contains(All<MoveEnemy>(), e => CellOf(e) == (5, 1));
    }

    [Fact]
    public void EnemiesPatrolTheGridAndDieInABlast()
    {
        PlayerControler player = StartGame();
        MoveEnemy enemy = One<MoveEnemy>();
        // Started at (9,23) going right, it turned at the wall beyond (9,25).
        Assert.Equal(Vector3.left, enemy.direction);
        Assert.InRange(enemy.transform.position.x, 9.6f, 10f);
        Run("wait 2");
        Assert.Equal(Vector3.right, enemy.direction);
        Assert.InRange(enemy.transform.position.x, 8.8f, 9.2f);
        Assert.Equal(-3.6f, enemy.transform.position.y, 3);
        Run("tap ButtonBoom");
        Place(player, 3, 1);
        Run("wait 1.8");
        // Heading for the bomb on (1,1), it walks on through the bomb's cell, and the blast kills it.
        enemy.direction = Vector3.left;
        Place(enemy, 1, 2);
        Run("wait 0.05");
        Assert.Equal(Vector3.left, enemy.direction);
        Assert.True(enemy.transform.position.x < 0.8f);
        Run("wait 0.2");
        Assert.False(enemy);
    }

    [Fact]
    public void TheShopPausesSellsAndSetsOffBombsWhenItCloses()
    {
        PlayerControler player = StartGame();
        ShopManager shop = One<ShopManager>();
        Run("tap ButtonBoom");
        Place(player, 3, 1);
        Run("call ShopManager.ShowShop");
        // ShowShop pauses the game, raises the dialog, shop and fade, and hides the joystick.
        Assert.True(GameContext.isPause && GameContext.isShowDialog && shop.shop.activeSelf && shop.fade.activeSelf);
        Assert.False(shop.joyStick.activeSelf);
        Run("wait 2.5");
        // While paused, the bomb does not go off, even 2.5 s after the tap.
        Assert.Equal(36, GameContext.map[1, 1]);
        // AddCoin updates both the label and the saved total in PlayerPrefs.
        Run("call ShopManager.AddCoin 400");
        Assert.Equal("400", shop.lblTotalCoin.text);
        Assert.Equal(400, PlayerPrefs.GetInt(GameContext.textTotalCoin));
        // Item 2 raises the range to 2 and costs 150, the second listed price: 400 − 150 = 250.
        GameContext.typeItemShopSelect = 2;
        Run("call ShopManager.BuyItem");
        Assert.Equal(2, GameContext.typeBomPlayer);
        Assert.Equal("250", shop.lblTotalCoinInShop.text);
        Assert.Equal(250, PlayerPrefs.GetInt(GameContext.textTotalCoin));
        Assert.Equal(GameContext.notifiDrinkStrengh, shop.lblNotification.text);
        Assert.True(shop.bgNotification.GetComponent<TweenAlpha>().playedForward);
        // HideShop unpauses and sets off the waiting bomb at once. The shop, the dialog flag and
        // the joystick follow 0.4 s later.
        Run("call ShopManager.HideShop");
        Assert.False(GameContext.isPause);
        Assert.Equal(0, GameContext.map[1, 1]);
        Run("wait 0.4");
        Assert.False(shop.shop.activeSelf);
        Assert.False(GameContext.isShowDialog);
        Assert.True(shop.joyStick.activeSelf);
    }

    [Fact]
    public void TheShopShowsTheSavedCoinsAndThePricesWhenTheSceneStarts()
    {
        // The coin total saved before the scene starts fills both coin labels. The seven price
        // labels are filled in list order.
        PlayerPrefs.SetInt(GameContext.textTotalCoin, 320);
        StartGame();
        ShopManager shop = One<ShopManager>();
        Assert.Equal("320", shop.lblTotalCoinInShop.text);
        Assert.Equal("320", shop.lblTotalCoin.text);
        Assert.Equal(new[] { "150", "150", "250", "200", "400", "150", "200" }, shop.listLblItem.Select(l => l.text));
    }

    [Fact]
    public void TheShopRefusesWithoutCoinsAtTheCapAndAfterTheGame()
    {
        StartGame();
        ShopManager shop = One<ShopManager>();
        // Item 1, with no coins, is refused with the not-enough-money note, and the bomb count
        // stays at 1.
        GameContext.typeItemShopSelect = 1;
        Run("call ShopManager.BuyItem");
        Assert.Equal(GameContext.notifiNotEnoughMoney, shop.lblNotification.text);
        Assert.Equal(1, GameContext.numberInitBom);
        Run("call ShopManager.AddCoin 1000");
        // At the cap of 5 bombs, the purchase is refused and no coins are taken.
        GameContext.numberInitBom = 5;
        Run("call ShopManager.BuyItem");
        Assert.Equal(GameContext.notifiMaxItemBuy, shop.lblNotification.text);
        Assert.Equal(1000, PlayerPrefs.GetInt(GameContext.textTotalCoin));
        // After game over, ShowShop neither pauses nor opens the shop.
        GameContext.gameOver = true;
        Run("call ShopManager.ShowShop");
        Assert.False(GameContext.isPause);
        Assert.False(shop.shop.activeSelf);
    }

    [Fact]
    public void InvitingFriendsAddsALifeAndCancellingOnlyUnpauses()
    {
        // With friends available, an invite pauses the game and unpauses it about 0.2 s later,
        // adds a life (3→4) and shows a note.
        FB.friends = new[] { "Ann", "Bob" };
        StartGame();
        Run("call ShopManager.InviteFriend");
        Assert.True(GameContext.isPause);
        Run("wait 0.2");
        Assert.False(GameContext.isPause);
        Assert.Equal(4, GameContext.NUMBER_LIVES_PLAYER);
        Assert.Equal(D("OwAYEEU+BAcLQkRc"), One<ShopManager>().lblNotification.text);
        // A declined invite only unpauses, and the lives stay at 4.
        FB.decline = true;
        Run("call ShopManager.InviteFriend");
        Run("wait 0.2");
        Assert.False(GameContext.isPause);
        Assert.Equal(4, GameContext.NUMBER_LIVES_PLAYER);
    }

    [Fact]
    public void TheCameraFollowsThePlayerWithinItsBounds()
    {
        PlayerControler player = StartGame();
        FollowPlayer cam = One<FollowPlayer>();
        // At j = 10 the player is at x = 4. At j = 25, x = 10, yet the camera stays at 4.
        Place(player, 1, 10);
        Assert.Equal(4f, cam.transform.position.x, 3);
        Place(player, 1, 25);
        Assert.Equal(4f, cam.transform.position.x, 3);
    }

    [Fact]
    public void TheHealthBarShrinksAndChangesColour()
    {
        Run("load game");
        HealthBar bar = One<HealthBar>();
        // Each call takes one point off 50: 49/50 gives a fill of 0.98, and the label shows the D
        // prefix followed by the value.
        Run("call HealthBar.setHealthBarValue");
        Assert.Equal(0.98f, bar.healthBar.fillAmount, 4);
        Assert.Equal(D("KgoMDhEaV0E=") + 49, bar.lblHealth.text);
        // After 25 more calls the value is 24, and the bar turns yellow.
        for (int k = 0; k < 25; k++) Run("call HealthBar.setHealthBarValue");
        Assert.Equal(Color.yellow, bar.healthBar.color);
        // setHealthBarValue2 takes the same counter from 24 to 23, and scales the image to 0.98 on
        // x.
        Run("call HealthBar.setHealthBarValue2");
        Assert.Equal(0.98f, bar.imgHealthBar.transform.localScale.x, 4);
        Assert.Equal(D("KgoMDhEaV0E=") + 23, bar.lblHealth.text);
    }

    [Fact]
    public void TheMusicFollowsTheSavedSetting()
    {
        Run("load game");
        AudioSource music = BackgroundMusic.Instance.GetComponent<AudioSource>();
        // A saved stateMusic of 1 keeps the music off, and 0 plays it. MuteMusic and PlayMusic
        // switch it directly.
        PlayerPrefs.SetInt(GameContext.stateMusic, 1);
        Run("call BackgroundMusic.setMusic");
        Assert.False(music.isPlaying);
        PlayerPrefs.SetInt(GameContext.stateMusic, 0);
        Run("call BackgroundMusic.setMusic");
        Assert.True(music.isPlaying);
        Run("call BackgroundMusic.MuteMusic");
        Assert.False(music.isPlaying);
        Run("call BackgroundMusic.PlayMusic");
        Assert.True(music.isPlaying);
    }
}
