/*
 * Checks the level editor scene after items have been put into UserLevelMap before the scene
 * loads. The tests cover what the editor draws, what clicks and editor calls change in the map, in
 * the saved PlayerPrefs string and in level files on disk, and that a click in the nav scene sets
 * an agent's destination. Click finds the screen pixel of a board cell by reversing the
 * orthographic camera's mapping from screen to world.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class EditorTests : GameTest
{
    /// <summary>A click on a cell of the editor's board, whose cells are half a unit apart from
    /// (-9, 8), seen by its camera.</summary>
    static void Click(int i, int j)
    {
        Camera cam = Camera.main;
        // This undoes Camera.ScreenPointToRay, which uses the same world units per pixel. With
        // orthographicSize 5 and the 768-pixel screen, unit is 5/384 and one world unit is 76.8
        // pixels. For cell (4, 7) the world point is (-5.5, 6), so with the camera at the origin x
        // = 512 - 5.5 * 76.8 = 89.6.
        float unit = cam.orthographicSize / (Screen.height / 2f);
        float x = Screen.width / 2f + (-9 + j * 0.5f - cam.transform.position.x) / unit;
        float y = Screen.height / 2f + (8 - i * 0.5f - cam.transform.position.y) / unit;
        Run($"click {x} {y}");
    }

    /// <summary>
    /// The same number always gives the same path. Tests delete the file first so that a file left
    /// from an earlier run cannot pass the existence check.
    /// </summary>
    static string LevelFile(int number) => Application.dataPath + D("TSMIFAAeKQAaA0A=") + D("DgobBwk=") + number + D("TBsVFg==");

    [Fact]
    public void TheEditorDrawsTheUserMapAndRecordsTheClickedCell()
    {
        UserLevelMap.SetValueMatrix(2, 3, 6);
        Run("load editor");
        Assert.NotNull(GameObject.Find(D("FwEJBxYGHw4X") + D("Qg==") + 2 + D("Qg==") + 3));
        Assert.Null(GameObject.Find(D("AA4OCQIAAhQABg==") + D("Qg==") + 2 + D("Qg==") + 3));
        // Exactly one cell was set before loading, so one tagged object is expected for every
        // board cell except that one.
        Assert.Equal(UserLevelMap.maxILevelMap * UserLevelMap.maxJLevelMap - 1, GameObject.FindGameObjectsWithTag(D("AA4OCQIAAhQABg==")).Length);
        Click(4, 7);
        InitUserMap editor = One<InitUserMap>();
        Assert.Equal((4, 7), (editor.a, editor.b));
    }

    [Fact]
    public void TheEraserRemovesItemsAndClearMapRemovesAll()
    {
        UserLevelMap.SetValueMatrix(2, 3, 6);
        UserLevelMap.SetValueMatrix(5, 5, 6);
        Run("load editor");
        Click(2, 3);
        // The two cells set above give two tagged objects. After the eraser click on (2, 3) one is
        // left, that map cell is 0, and (5, 5) keeps its 6.
        Assert.Equal(2, GameObject.FindGameObjectsWithTag(D("CxsIDwgTHQ==")).Length);
        Run("call InitUserMap.SetEraser");
        Click(2, 3);
        Assert.Single(GameObject.FindGameObjectsWithTag(D("CxsIDwgTHQ==")));
        Assert.Equal(0, UserLevelMap.userMap[2, 3]);
        Assert.Equal(6, UserLevelMap.userMap[5, 5]);
        // Erasing must also save the map: the stored string has to equal Singleton's conversion of
        // the current matrix.
        Assert.Equal(Singleton.Instance().ConverIntMatrixToString(UserLevelMap.userMap), PlayerPrefs.GetString(D("NxwIECgTHQ==")));
        Run("call InitUserMap.ClearMap");
        // Destroy only queues objects by time, so the wait lets the engine carry out the destroys
        // that ClearMap queued before the count is checked.
        Run("wait 0.02");
        Assert.Empty(GameObject.FindGameObjectsWithTag(D("CxsIDwgTHQ==")));
        Assert.Equal(0, UserLevelMap.userMap[5, 5]);
        Assert.DoesNotContain("6", PlayerPrefs.GetString(D("NxwIECgTHQ==")));
    }

    [Fact]
    public void ViewMapPlaysTheUsersMap()
    {
        UserLevelMap.SetValueMatrix(2, 3, 6);
        Run("load editor");
        Run("call InitUserMap.ViewMap");
        Run("wait 0.1");
        Assert.Equal(D("Lw4EDCITAAQ="), Application.loadedLevelName);
        // xUnit compares the two arrays element by element, so the played map must have the same
        // contents as the user map, not necessarily be the same array.
        Assert.Equal(UserLevelMap.userMap, GameContext.map);
        Assert.NotNull(GameObject.Find(D("FwEJBxYGHw4XQg==") + 2 + D("Qg==") + 3));
        Assert.Null(GameObject.Find(D("FwEJBxYGHw4XQg==") + 0 + D("Qg==") + 0));
    }

    [Fact]
    public void ALevelFileIsCreatedWrittenAndRead()
    {
        UserLevelMap.SetValueMatrix(0, 1, 6);
        Run("load editor");
        InitUserMap editor = One<InitUserMap>();
        File.Delete(LevelFile(7));
        Run("call InitUserMap.ShowPopUpCreatLevel");
        Assert.True(editor.popUp.activeSelf && editor.textfield.isFocused);
        Run("set InputField.text 7");
        Run("call InitUserMap.CreatLevelFile");
        Assert.True(File.Exists(LevelFile(7)));
        Assert.False(editor.popUp.activeSelf);
        Run("call InitUserMap.WriteMatrixToFile");
        string[] rows = File.ReadAllLines(LevelFile(7));
        Assert.Equal(UserLevelMap.maxILevelMap, rows.Length);
        // The expected first row holds 27 values: a 0, then the 6 put at (0, 1) above, then 25
        // more zeros, joined by the encoded separator and wrapped in the encoded ends.
        string first = D("GQ==") + "0" + D("Tg==") + "6" + string.Concat(System.Linq.Enumerable.Repeat(D("Tg==") + "0", 25)) + D("H0M=");
        Assert.Equal(first, rows[0]);
        Run("call InitUserMap.ReadFileTxt");
        Assert.Contains(first, output.ToString());
    }

    [Fact]
    public void ALevelNumberThatIsNoNumberCreatesNothing()
    {
        Run("load editor");
        Run("call InitUserMap.ShowPopUpCreatLevel");
        Run("set InputField.text x7");
        // Run returns the command's result as text. A level number that does not parse must make
        // the call report an error, leave the popup open and write no file with "x7" in its name.
        Assert.StartsWith("error", Run("call InitUserMap.CreatLevelFile"));
        Assert.True(One<InitUserMap>().popUp.activeSelf);
        Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(LevelFile(0)), "*x7*"));
    }

    [Fact]
    public void AClickOnTheGroundSendsTheAgentThere()
    {
        Run("load nav");
        Run("click 612 484");
        Vector3 target = One<NavMeshAgent>().destination;
        // With the 1024 by 768 screen, orthographicSize 5 and the camera at the origin, a click
        // 100 pixels right of and above the centre hits world (100 * 5 / 384, 100 * 5 / 384),
        // about (1.302, 1.302), checked to three decimals.
        Assert.Equal(100 * 5 / 384f, target.x, 3);
        Assert.Equal(100 * 5 / 384f, target.y, 3);
    }
}
