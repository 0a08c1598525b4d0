using UnityEngine;

public class UserLevelMap {

    public static int maxILevelMap = 11;
    public static int maxJLevelMap = 27;
    /// <summary>
    /// These bounds size userMap and the converters in Singleton; changing them without resizing
    /// the arrays breaks indexing.
    /// </summary>
    public static string construction = EncryptManager.getInstance().decode(string.Empty); 

    /// <summary>
    /// The array sizes repeat maxILevelMap and maxJLevelMap and must stay in step with them.
    /// </summary>
    public static int[,] userMap = new int[11,27];
    public static int[,,] mapLevel = new int[3, 11, 27];

    public static void SetValueMatrix(int a, int b, int value) {
        userMap [a, b] = value;
    }
}
