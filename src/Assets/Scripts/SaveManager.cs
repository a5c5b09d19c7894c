/*
 * Persists progress in PlayerPrefs: a checkpoint as level name plus position, per-scene gear flags
 * and secret values. ReloadCheckpoint passes the position to PlayerMovement through its static
 * fields and fades to the saved level. A playthrough id makes gear from an earlier run read as
 * absent without deleting its keys.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class SaveManager
{
    public static void ResetGame(string defaultLevel, Vector3 defaultPos)
    {
        ResetCurrentPlaythroughID();
        DeleteAllSecretKeys();
        MakeCheckpoint(defaultLevel, defaultPos);
    }

    public static void ReloadCheckpoint()
    {
        // A reload requested during a fade is ignored.
        if (FadeManager.i.IsChanging)
            return;

        // All four keys are required; if any is missing, nothing loads.
        if (!PlayerPrefs.HasKey("Level") || !PlayerPrefs.HasKey("PosX") ||
            !PlayerPrefs.HasKey("PosY") || !PlayerPrefs.HasKey("PosZ"))
            return;

        PlayerMovement.TeleportToCheckpointOnStart = true;
        PlayerMovement.TeleportPosition = new Vector3(
            PlayerPrefs.GetFloat("PosX"), PlayerPrefs.GetFloat("PosY"), PlayerPrefs.GetFloat("PosZ"));

        FadeManager.i.ChangeScene(PlayerPrefs.GetString("Level"));
    }

    public static void ResetCurrentPlaythroughID()
    {
        // The first call with no id stores 2, because an unset id reads as 1.
        PlayerPrefs.SetInt("PT_ID", PlayerPrefs.GetInt("PT_ID", 1) + 1);
    }

    public static void GetCurrentGear()
    {
        // Stores the current playthrough id under a key made of Gear_ and the active scene name.
        PlayerPrefs.SetInt("Gear_" + SceneManager.GetActiveScene().name,
            PlayerPrefs.GetInt("PT_ID"));
    }

    public static bool HasCurrentGear()
    {
        // A key written in an earlier playthrough holds an older id and no longer matches.
        return PlayerPrefs.GetInt("Gear_" + SceneManager.GetActiveScene().name, 0) ==
            PlayerPrefs.GetInt("PT_ID");
    }

    public static void DeleteAllSecretKeys()
    {
        // Deletes one key per SecretType member, named Secret_ plus the member name.
        foreach (SecretType type in System.Enum.GetValues(typeof(SecretType)))
            PlayerPrefs.DeleteKey(GetSecretKey(type));
    }

    static string GetSecretKey(SecretType type)
    {
        return "Secret_" + type.ToString();
    }

    public static void SetSecretType(SecretType type, int val)
    {
        PlayerPrefs.SetInt(GetSecretKey(type), val);
    }

    public static int GetSecretType(SecretType type)
    {
        // Unset secrets read as 0.
        return PlayerPrefs.GetInt(GetSecretKey(type), 0);
    }

    public static void MakeCheckpoint(string level, Vector3 pos)
    {
        PlayerPrefs.SetString("Level", level);
        PlayerPrefs.SetFloat("PosX", pos.x);
        PlayerPrefs.SetFloat("PosY", pos.y);
        PlayerPrefs.SetFloat("PosZ", pos.z);
    }

    public static void MakeCheckpoint()
    {
        // No checkpoint is written while the player object is gone.
        if (PlayerMovement.i == null)
            return;

        MakeCheckpoint(SceneManager.GetActiveScene().name, PlayerMovement.i.transform.position);
    }
}

public enum SecretType
{
    ShieldState,
    ShieldGear,
    StrengthPotion,
    FocusPlant
}
