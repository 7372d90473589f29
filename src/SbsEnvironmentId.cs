/*
 * Reads an environment id from a text resource bundled with the game, and falls back to a
 * placeholder id when that resource cannot be read.
 */
using UnityEngine;

public class SbsEnvironmentId
{
    private const string PATH = "Config/SbsEnvironmentId";

    public string id;

    public SbsEnvironmentId()
    {
    }

    public SbsEnvironmentId(string id)
    {
        this.id = id;
    }

    public static SbsEnvironmentId Load()
    {
        TextAsset textAsset = Resources.Load<TextAsset>(PATH);
        // If the resource is missing, Resources.Load returns null, so reading its text throws and
        // the catch returns the placeholder.
        try
        {
            SbsEnvironmentId environmentId = new SbsEnvironmentId();
            environmentId.id = textAsset.text;
            return environmentId;
        }
        catch
        {
            return new SbsEnvironmentId("YOUR_ENVIRONMENT_ID");
        }
    }

    public static void CreateAndSave(string id)
    {
    }

    public void Save()
    {
    }
}
