/*
 * Shows a random secret image on a glass mesh and, for interactive secrets, starts the secret
 * sequence once when the player touches it. The list of secrets is built on first use from two
 * resource folders and is shared by every instance. Textures from the character folder are added
 * as non-interactive.
 */
using UnityEngine;
using System.Collections.Generic;
using Lorrevia.Utils;

class SecretGlassScript : MonoBehaviour
{
    private class Secret
    {
        /// <summary>
        /// textId is the texture's name and is passed to the secret sequence.
        /// </summary>
        public string textId;
        /// <summary>
        /// This holds the Resources path, made of the folder prefix plus the texture name.
        /// </summary>
        public string textureId;
        public bool interactive;

        public Secret(string id, string textureId, bool interactive)
        {
            this.interactive = interactive;
            this.textId = id;
            this.textureId = textureId;
        }
    }

    private const string SECRET_FOLDER = "Secrets/";
    private const string SECRET_FOLDER_CHARACTERS = "Secret_Characters/";
    
    public MeshRenderer GlassMesh;
    private bool hasBeenActivated;
    private Secret secret;

    /// <summary>
    /// The list is static, so it is loaded once and then reused by every glass for the rest of the
    /// session.
    /// </summary>
    private static List<Secret> secretIds = null;

    void Awake()
    {
        if (secretIds == null)
        {
            LoadSecrets();
        }

        // A fresh secret is picked for each glass.
        secret = GameMath.PickOne(secretIds);
        hasBeenActivated = false;
        GlassMesh.material.mainTexture = Resources.Load<Texture>(secret.textureId);
    }

    void OnTriggerEnter(Collider c)
    {
        if(hasBeenActivated)
        {
            return;
        }

        if(!secret.interactive)
        {
            return;
        }

        // Colliders whose parent is not the player are ignored. A collider with no parent passes
        // this check.
        if (c.transform.parent != null && c.transform.parent.gameObject != StageScript.Instance.Player)
        {
            return;
        }

        // Set before the sequence starts so the glass fires only once.
        hasBeenActivated = true;

        StageScript.Instance.StartShowSecretSequence(secret.textId, transform.position + new Vector3(0, 2, 0), transform.rotation);
    }

    private static void LoadSecrets()
    {
        secretIds = new List<Secret>();

        Texture[] loadedSecretIds1 = Resources.LoadAll<Texture>(SECRET_FOLDER);

        foreach(Texture t in loadedSecretIds1)
        {
            secretIds.Add(new Secret(t.name, SECRET_FOLDER + t.name, true));
        }

        Texture[] loadedSecretIds2 = Resources.LoadAll<Texture>(SECRET_FOLDER_CHARACTERS);

        foreach(Texture t in loadedSecretIds2)
        {
            secretIds.Add(new Secret(t.name, SECRET_FOLDER_CHARACTERS + t.name, false));
        }
    }
}
