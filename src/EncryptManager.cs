/*
 * Reversibly scrambles strings by XORing each character with the repeating KEY. encode applies the
 * XOR, then UTF-8 and Base64 encoding, and decode undoes those steps in reverse order. Callers
 * share one lazily created instance through getInstance.
 */
using UnityEngine;
using System;
using System.Text;

public class EncryptManager
{
    public static string KEY = "bomberman";
    private static EncryptManager instance;

    public static EncryptManager getInstance()
    {
        if (instance == null)
        {
            instance = new EncryptManager();
        }
        return instance;
    }

    public string decode(String text)
    {
        byte[] decbuff = Convert.FromBase64String(text);
        string result = xorMessage(System.Text.Encoding.UTF8.GetString(decbuff));
        return result;
    }

    public string encode(String text)
    {
        byte[] enc_add = System.Text.Encoding.UTF8.GetBytes(xorMessage(text));
        string result = System.Convert.ToBase64String(enc_add);
        return result;
    }

    private string xorMessage(String message)
    {
        try
        {
            if (message == null || KEY == null) return null;


            char[] keys = KEY.ToCharArray();
            char[] mesg = message.ToCharArray();

            int ml = mesg.Length;
            int kl = keys.Length;

            char[] newmsg = new char[ml];

            for (int i = 0; i < ml; i++)
            {
                // The key index wraps around: with a 9-character key, message index 9 uses keys[0]
                // again. An empty KEY makes i % kl throw, and the catch turns that into null.
                newmsg[i] = (char)(mesg[i] ^ keys[i % kl]);
            }//for i

            mesg = null;
            keys = null;

            return new string(newmsg);
        }
        catch (Exception)
        {
            return null;
        }
    }
}
