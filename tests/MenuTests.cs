/*
 * Checks the car, level and upgrade menus by building each scene with Program's builders, playing
 * frames, tapping objects by name and reading GameManager.me and the labels back. Each test builds
 * its own scene through Game, whose NewScene wipes what came before. Every test therefore starts
 * from the same money, cars and levels.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's scene is one for the whole process, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CarSelectTests
{
    [Fact]
    public void OpensWithMoneyPreviewAndLevelButtons()
    {
        MenuCreatorCar menu = Program.CarSelect();
        // Set before any frame, so the menu's Start previews car 2, as the clone's name shows.
        GameManager.me.incar = 2;
        Program.Play(0.1f);

        Assert.Equal("25000", menu.money.Text);
        Assert.Equal("car2(Clone)", menu.temp_car.name);
        Assert.Equal(menu.pos.transform.position, menu.temp_car.transform.position);
        // Twenty level buttons, one per levelStars entry. Stars shows only on levels 1 to 5, whose
        // stars are 3, 2, 1, 3, 2.
        for (int n = 1; n <= 20; n++)
        {
            Assert.Equal(n.ToString(), GameObject.Find(n + "/A_LevelText").GetComponent<TextMesh>().text);
            // Locked is never found, because Find misses inactive objects as well as absent ones.
            Assert.Null(GameObject.Find(n + "/Locked"));
            Assert.Equal(GameManager.me.levelStars[n - 1] > 0, GameObject.Find(n + "/Stars") != null);
        }
    }

    [Fact]
    public void PagesWithASpinThatDropsTaps()
    {
        MenuCreatorCar menu = Program.CarSelect();
        Program.Play(1f);

        Program.Tap(menu, "droite");
        // The second tap comes mid-spin and is dropped, so the page stays 1.
        Program.Tap(menu, "droite");
        Assert.Equal(1, menu.page);
        Program.Play(0.3f);
        // By 0.3 s the spin is over and the menu's rotation is back to zero, so the next tap
        // counts.
        Assert.Equal(Vector3.zero, GameObject.Find("select_menu").transform.rotation.eulerAngles);
        Program.Tap(menu, "gauche");
        Assert.Equal(0, menu.page);

        // The pages stop at the first and the last car.
        Program.Play(0.3f);
        Program.Tap(menu, "gauche");
        Assert.Equal(0, menu.page);
        // Jumps straight to the last page to check the upper stop.
        menu.page = 2;
        Program.Tap(menu, "droite");
        Assert.Equal(2, menu.page);
    }

    [Fact]
    public void BuysThePageCarOnceAndHidesBuyWhenShort()
    {
        MenuCreatorCar menu = Program.CarSelect();
        Program.Play(1f);
        Program.Tap(menu, "droite");
        Program.Play(0.5f);

        // Buy charges 10000 here, not car 1's cost of 16000, so 25000 becomes 15000.
        Program.Tap(menu, "Buy");
        Assert.True(GameManager.me.car[1].igot);
        Assert.Equal(15000, GameManager.me.money);
        Assert.Equal("15000", menu.money.Text);
        Assert.True(menu.son.isPlaying);
        // The old preview is destroyed and a clone of the preview prefab takes its place at pos.
        // incar switches to the bought car.
        Assert.Null(GameObject.Find("car0(Clone)"));
        Assert.Equal("preview(Clone)", menu.temp_car.name);
        Assert.Equal(menu.pos.transform.position, menu.temp_car.transform.position);
        Assert.Equal(1, GameManager.me.incar);
        // Car 1 is already owned, so a second Buy charges nothing.
        Program.Tap(menu, "Buy");
        Assert.Equal(15000, GameManager.me.money);

        GameManager.me.money = 9999;
        // The threshold is 10000: one frame after money drops to 9999, Buy is hidden, and at 10000
        // it shows again.
        Program.Play(Program.Step);
        Assert.False(menu.buy.activeSelf);
        GameManager.me.money = 10000;
        Program.Play(Program.Step);
        Assert.True(menu.buy.activeSelf);

        // The first page's Buy shows at any money, but a car costs 10000.
        menu.page = 0;
        GameManager.me.car[0].igot = false;
        GameManager.me.money = 9999;
        Program.Tap(menu, "Buy");
        Assert.False(GameManager.me.car[0].igot);
    }

    [Fact]
    public void StartLoadsTheLevel()
    {
        MenuCreatorCar menu = Program.CarSelect();
        Program.Play(1f);
        Program.Tap(menu, "Start");
        Assert.Equal(menu.level, Application.loadedLevelName);
    }
}

public class LevelSelectTests
{
    [Fact]
    public void ShowsScoresAndLocksLevelsAfterOneWithout()
    {
        Menu_info[] buttons = Program.LevelSelect();
        Program.Play(Program.Step);
        string Number(Menu_info b) => b.transform.Find("txt_level").GetComponent<EasyFontTextMesh>().Text;

        // lvl is { 0, 1200, 800, 0, 0, 0 }: level 1 is open though lvl[0] is 0.
        Assert.Equal(new[] { "1200", "800", "", "", "" }, buttons.Select(b => b.txt_score.Text));
        // A level is open when it is level 1 or the level before it has a score. Level 3 opens on
        // lvl[2] = 800, and level 4 locks on lvl[3] = 0. Only buttons showing a score have obj
        // active.
        Assert.Equal(new[] { true, true, false, false, false }, buttons.Select(b => b.obj.activeSelf));
        Assert.Equal(new[] { false, false, false, true, true }, buttons.Select(b => b.cadena.activeSelf));
        Assert.Equal(new[] { true, true, true, false, false }, buttons.Select(b => b.GetComponent<Collider>().enabled));
        // Number labels are filled only on open levels.
        Assert.Equal(new[] { "1", "2", "3", "", "" }, buttons.Select(Number));
    }
}

public class UpgradeTests
{
    static string[] Bars() => Enumerable.Range(0, 4).Select(i => Program.Text("info" + i)).ToArray();

    [Fact]
    public void OpensWithTheCarsLevelsAndTakesTapsAfterHalfASecond()
    {
        menuboost menu = Program.Upgrade();
        GameManager.me.incar = 1;
        Program.Play(Program.Step);

        // Car 1 has atk 1, def 1, level 2 and nitro 2, so the first four upgrades open at 1, 1, 2,
        // 2. Each bar draws level + 2 marks.
        Assert.Equal(new[] { 1, 1, 2, 2 }, GameManager.me.stuff.Take(4).Select(s => s.level));
        Assert.Equal(new[] { "III", "III", "IIII", "IIII" }, Bars());
        // The label has no dollar sign at opening; after a purchase it reads 24100$.
        Assert.Equal("25000", Program.Text("cash"));
        // Taps in the first half-second are ignored. After that, upgrade 0 at level 1 costs 100 ×
        // 2 = 200.
        Program.Tap(menu, "0");
        Assert.Equal(25000, GameManager.me.money);
        Program.Play(0.5f);
        Program.Tap(menu, "0");
        Assert.Equal(24800, GameManager.me.money);
    }

    [Fact]
    public void BuysALevelUnlessShortOrAtEight()
    {
        menuboost menu = Program.Upgrade();
        Program.Play(1f);

        // stuff[2] costs 300 and car 0 is at level 2: the next level costs 300 * 3.
        Program.Tap(menu, "2");
        Assert.Equal(24100, GameManager.me.money);
        Assert.Equal(new[] { "II", "III", "IIIII", "III" }, Bars());
        Assert.Equal("24100$", Program.Text("cash"));
        Assert.Equal(3, GameManager.me.car[0].level);

        // Upgrade 2 is now at level 3, so the next level costs 300 × 4 = 1200, one more than the
        // money.
        GameManager.me.money = 1199;
        Program.Tap(menu, "2");
        Assert.Equal(1199, GameManager.me.money);
        Assert.Equal(3, GameManager.me.stuff[2].level);

        GameManager.me.money = 100000;
        // Level 8 is the top: nothing is charged and the car's level stays 8.
        GameManager.me.stuff[2].level = 8;
        Program.Tap(menu, "2");
        Assert.Equal(100000, GameManager.me.money);
        Assert.Equal(8, GameManager.me.car[0].level);
    }

    [Fact]
    public void PagesWithASpinOfOneAndAHalfSeconds()
    {
        menuboost menu = Program.Upgrade();
        Program.Play(1f);

        Program.Tap(menu, "droite");
        Assert.Equal(1, menu.page);
        // Taps are dropped for 1.5 s after a page turn: at 1.4 s gauche does nothing, and at 1.6 s
        // it turns the page back.
        Program.Play(1.4f);
        Program.Tap(menu, "gauche");
        Assert.Equal(1, menu.page);
        Program.Play(0.2f);
        Program.Tap(menu, "gauche");
        Assert.Equal(0, menu.page);

        // The pages stop at the first and the last of igotlvl's three.
        Program.Play(2f);
        Program.Tap(menu, "gauche");
        Assert.Equal(0, menu.page);
        menu.page = 2;
        Program.Tap(menu, "droite");
        Assert.Equal(2, menu.page);
    }

    [Fact]
    public void BuysTheCarInCarSelectAndTheLevelElsewhere()
    {
        menuboost menu = Program.Upgrade("CarSelect");
        Program.Play(1f);
        Program.Tap(menu, "droite");
        Program.Play(2f);
        // Opened as CarSelect, buy buys page 1's car at its own cost, 16000. A second buy of that
        // owned car charges nothing.
        Program.Tap(menu, "buy");
        Assert.True(GameManager.me.car[1].igot);
        Assert.Equal(25000 - 16000, GameManager.me.money);
        GameManager.me.money = 20000;
        Program.Tap(menu, "buy");
        Assert.Equal(20000, GameManager.me.money);
        Program.Tap(menu, "gauche");
        Program.Play(2f);
        GameManager.me.car[0].igot = false;
        // Car 0 costs 8000, so 7999 is refused.
        GameManager.me.money = 7999;
        Program.Tap(menu, "buy");
        Assert.False(GameManager.me.car[0].igot);

        menu = Program.Upgrade();
        Program.Play(1f);
        // Outside CarSelect, buy charges igotlvl[0] = 500 on the first page.
        Program.Tap(menu, "buy");
        Assert.Equal(25000 - 500, GameManager.me.money);
        GameManager.me.money = 499;
        Program.Tap(menu, "buy");
        Assert.Equal(499, GameManager.me.money);
    }

    [Fact]
    public void ReadyShowsLoadingAndLoadsTheLevel()
    {
        menuboost menu = Program.Upgrade();
        Program.Play(1f);
        Program.Tap(menu, "readybt");
        // readybt writes Loading into txt and loads the menu's level, Race.
        Assert.Equal("Loading", menu.txt.Text);
        Assert.Equal("Race", Application.loadedLevelName);
    }
}
