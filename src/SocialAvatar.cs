/*
 * Shows a player's avatar. Given a player id, it looks up the player's data, loads the avatar file
 * through a WWW request and swaps it in once the load is done. It falls back to the default image
 * when there is no id, no data, no path or a load error. While enabled, it reloads whenever the
 * social controller reports new player data.
 */
using System;
using UnityEngine;

public class SocialAvatar : MonoBehaviour {
    public string playerId { get; private set; }

    public UITexture image;
    public UITexture defaultImage;

    /// <summary>
    /// Pending load polled by Update. Setting it to null stops the result of a request already
    /// started from being used.
    /// </summary>
    private WWW currentRequest;

    private void onPlayerDataLoaded() {
        Refresh();
    }

    void OnEnable() {
        GameSocialController.onPlayerDataLoaded += onPlayerDataLoaded;
        Refresh();
    }

    void OnDisable() {
        GameSocialController.onPlayerDataLoaded -= onPlayerDataLoaded;
    }

    void SetDefaultImage() {
        defaultImage.gameObject.SetActive(true);
        currentRequest = null;
        image.gameObject.SetActive(false);
    }

    void DownloadImage(string filename) {
        if(string.IsNullOrEmpty(filename)) {
            Debug.Log(name + ": Cannot download image " + filename + " - file does not exist");
        }

        if(currentRequest != null) {
            currentRequest = null;
        }

        // The path is turned into a file URL, so avatarLocation is read as a local file path.
        currentRequest = new WWW("file:///" + filename);
    }

    void Refresh() {
        if(string.IsNullOrEmpty(playerId)) {
            SetDefaultImage();
            return;
        }

        PlayerData data = GameSocialController.Instance.GetPlayerData(playerId);

        if(data == null) {
            SetDefaultImage();
        } else {
            if(!string.IsNullOrEmpty(data.avatarLocation)) {
                DownloadImage(data.avatarLocation);                
            } else {
                SetDefaultImage();
            }
        }
    }

    public void Clear() {
        SetPlayerId(null);
    }

    public void SetPlayerId(string id) {
        playerId = id;
        Refresh();
    }

	// Use this for initialization
	void Start () {
	
	}
	
    void Update() {
            // Polled each frame because WWW completes asynchronously. On success the texture
            // replaces the default image, and the request is cleared so it is applied once.
            if(currentRequest != null && currentRequest.isDone) {
                if(!string.IsNullOrEmpty(currentRequest.error)) {
                    SetDefaultImage();
                    return;
                }
                else {
                    try {
                        image.mainTexture = currentRequest.texture;
                        image.transform.localScale = Vector3.one;

                        defaultImage.gameObject.SetActive(false);
                        image.gameObject.SetActive(true);
                    } catch (Exception) {
                        Debug.LogError(name + ": Could not set texture for avatar");
                    }

                    currentRequest = null;
                }
            }
    }
}
