using UnityEngine;

public class UserLevelMap {

    public static int maxILevelMap = 11;
    public static int maxJLevelMap = 27;
    public static string construction = EncryptManager.getInstance().decode(string.Empty); 

    /// <summary>
    /// Sized by maxILevelMap and maxJLevelMap, which also bound the converters in Singleton.
    /// </summary>
    public static int[,] userMap = new int[maxILevelMap, maxJLevelMap];
    public static int[,,] mapLevel = new int[3, maxILevelMap, maxJLevelMap];

    public static void SetValueMatrix(int a, int b, int value) {
        userMap [a, b] = value;
    }
}
