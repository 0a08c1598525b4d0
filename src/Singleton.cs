/*
 * Shared helpers, reached through the lazily created Instance, for particle sorting layers and for
 * moving level maps between int matrices, flat arrays, delimited strings and text files. The
 * matrix helpers take their dimensions from UserLevelMap's static maxILevelMap and maxJLevelMap
 * rather than from the matrix, so callers must pass matrices at least that large. Flat arrays are
 * laid out row by row in both directions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Singleton {

    private static Singleton singleton = null;

    public static Singleton Instance ()
    {
        if (singleton == null){
            singleton = new Singleton();
        }
  
        return singleton;
    }

    public void SortLayerParticles (GameObject objParticles, string layerName, int zOrder)
    {
        // Only direct children are visited. A child without a Renderer of its own is skipped even
        // if its descendants have one, while a matching child updates its own renderers and those
        // of all its descendants.
        foreach (Transform trans in objParticles.transform) {
            if (trans.GetComponent<Renderer>()) {
                Renderer[] renderers = trans.GetComponentsInChildren<Renderer>();
                if (renderers != null) {
                    foreach (Renderer render in renderers) {
                        render.sortingLayerName = layerName;
                        render.sortingOrder = zOrder;
                    }
                }
            }
        }
    }

    public int[] ConvertMatrixToArray(int[,] matrix)
    {
        // For an 11 by 27 map the result has 297 entries, and element [1,0] lands at index 27.
        var height = UserLevelMap.maxILevelMap;
        var width = UserLevelMap.maxJLevelMap;
        var index = 0;
        var result = new int[height * width];
       
        for (var i = 0; i < height; i++)
        {
            for (var j = 0; j < width; j++)
            {
                result[index++] = matrix[i, j];
            }
        }
        return result;
    }
    public int[] ConverStringToIntArray(string arrString) {
        // Each comma-separated piece becomes one entry. Pieces that fail to parse stay 0, so
        // "3,x,5" yields {3,0,5}.
        string[] s = arrString.Split(','); 
        int[] result = new int[s.Length];
        for (int n = 0; n < result.Length; n++) {
            int value;
            if (int.TryParse(s [n], out value))
            {
                result [n] = value;
            }
        }

        return result;
    }

    public int[,] ConvertMatrix(int[] arr, int m, int n)
    {
        int[,] matrix = new int[m, n];
        // arr must hold no more than m * n items, or i / n runs past the last row.
        for (int i = 0; i < arr.Length; i++)
        {
            // Fills row by row, the inverse of ConvertMatrixToArray; with n = 27, index 27 goes to [1,0].
            matrix[i / n, i % n] = arr[i];
        }
        return matrix;
    }

    public string ConverIntMatrixToString(int[,] arr)
    {
        // Joins the row-major flat array with the same decoded separator that WriteMatrixToFile
        // puts between cells.
        return string.Join(EncryptManager.getInstance().decode("Tg=="), new List<int>(ConvertMatrixToArray(arr))            //list of ints
                          .ConvertAll<string>(delegate(int i)
            {
                return  i.ToString();
            }).ToArray());
    }

    // save map file
    public void WriteMatrixToFile(int[,] matrix, string filePath) {        
        using (System.IO.TextWriter tw = new System.IO.StreamWriter(filePath)) {
            // Each row is wrapped in the decoded opening and closing literals. The separator
            // follows every cell except the last, and each row ends with a line break.
            for (int i = 0; i < UserLevelMap.maxILevelMap; i++) {
                tw.Write (EncryptManager.getInstance().decode("GQ=="));
                for (int j = 0; j < UserLevelMap.maxJLevelMap; j++) {
                    if (j < UserLevelMap.maxJLevelMap - 1) {
                        tw.Write (matrix [i, j] + EncryptManager.getInstance().decode("Tg=="));
                    } else if (j == UserLevelMap.maxJLevelMap - 1) {
                        tw.Write (matrix [i, j]);
                    }
                }
                tw.Write (EncryptManager.getInstance().decode("H0M="));
                tw.WriteLine ();
            }
        }
    }

    /// <summary>
    /// Writes the same text as WriteMatrixToFile. File.CreateText opens a UTF-8 writer that
    /// replaces any existing file.
    /// </summary>
    public void WriteMatrixToFile2(int[,] matrix, string filePath) {
        // Write the string to a file.
        using (System.IO.StreamWriter file = System.IO.File.CreateText (filePath)) {
            for (int i = 0; i < UserLevelMap.maxILevelMap; i++) {
                file.Write (EncryptManager.getInstance().decode("GQ=="));
                for (int j = 0; j < UserLevelMap.maxJLevelMap; j++) {
                    if (j < UserLevelMap.maxJLevelMap - 1) {
                        file.Write (matrix [i, j] + EncryptManager.getInstance().decode("Tg=="));
                    } else if (j == UserLevelMap.maxJLevelMap - 1) {
                        file.Write (matrix [i, j]);
                    }
                }
                file.Write (EncryptManager.getInstance().decode("H0M="));
                file.WriteLine ();
            }
        }
    }

    public void CreatNewTXT(string filePath) {
        // An empty file is created only when none exists, so existing content is kept. Either way
        // a decoded message is logged.
        if (!System.IO.File.Exists (filePath)) {
            // Create a file to write to.
            using (System.IO.StreamWriter sw = System.IO.File.CreateText (filePath)) {
            }
            Debug.Log (EncryptManager.getInstance().decode("AR0IAxFSCwgCB08CCQ=="));
        } else {
            Debug.Log (filePath + EncryptManager.getInstance().decode("QgYeQgAKBBIaEQ=="));
        }
    }

    public string ReadFileTXT(string filePath) {
        if (System.IO.File.Exists (filePath)) {
            string line = EncryptManager.getInstance().decode(string.Empty);
            using (System.IO.StreamReader file = System.IO.File.OpenText (filePath)) {
                // Only the first line is returned, and an empty file gives null from ReadLine.
                line = file.ReadLine ();
            } 
            return line;
        } else {
            return null;
        }
    }
}
