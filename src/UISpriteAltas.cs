/*
 * Looks up sprites by name in several arrays filled in the inspector. Each instance lookup scans
 * one array and returns the matching sprite, or null when there is no match. The static Load
 * helpers find a scene object by name and query its UISpriteAltas. LoadGameUISprite reads Sprites
 * from "GameUIAltas", while the song-name, choose-song, level-up and game helpers read their own
 * arrays from "GameSongNameAltas".
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
public class UISpriteAltas : MonoBehaviour {

    [SerializeField]
    [Header("图集内Sprite数组")]
    Sprite[] Sprites;
    [SerializeField]
    [Header("配置表数据【需要保证配置表ID对应数组ID的图片一致】")]
    TextAsset AltasText;
    private static string clickEffectsAltasPath = "Prefabs/AltasPrefabs/ClickEffectsAltas";

    [SerializeField]
    [Header("图集内Sprite数组")]
    Sprite[] SongNameSprites;


    [SerializeField]
    [Header("图集内Sprite数组")]
    Sprite[] ChooseSongSprites;


    [SerializeField]
    [Header("图集内Sprite数组")]
    Sprite[] LevelUpSprites;


    [SerializeField]
    [Header("图集内Sprite数组")]
    Sprite[] GameSprites;

    public void Awake() {
      
    }

    private static string SongNameAltasPath = "newres/ChooseSong/SongName/";
    
    public Sprite GetSpriteByName(string spriteName) {
        int index = GetIndex(spriteName);
        // GetIndex returns either -1 or a valid position, so this check only turns "not found"
        // into null.
        if(index >= 0 && index < Sprites.Length) {
            return Sprites[index];
        }
        return null;
    }

    int GetIndex(string spriteName) {
        int foundIndex = -1;
        // The scan does not stop at the first hit, so when names are duplicated the last match
        // wins. An empty array or a missing name gives -1.
        for(int i= 0; i < Sprites.Length; i++) {
         if(Sprites[i].name.Equals(spriteName)) {
                foundIndex = i;
            }
        }
        return foundIndex;
    }

    public static Sprite LoadGameUISprite(string uiName) {
        // GameObject.Find only returns active objects and gives null when nothing matches. In that
        // case the GetComponent call on the next line throws, so the object must be active in the
        // scene.
        GameObject gameAltasObject = GameObject.Find("GameUIAltas");
        UISpriteAltas clickeffectAltas = gameAltasObject.GetComponent<UISpriteAltas>();
        Sprite sprite = clickeffectAltas.GetSpriteByName(uiName);
        if (sprite != null){
            return sprite;
        }
        return null;
    }
   
     int GetSongNameIndex(string spriteName) {
        int foundIndex = -1;
        for (int i = 0; i < SongNameSprites.Length; i++) {
            if (SongNameSprites[i].name.Equals(spriteName)) {
                foundIndex = i;
            }
        }
        return foundIndex;
    }


    public Sprite GetSongNameSpriteByName(string spriteName) {
        int index = GetSongNameIndex(spriteName);
        if (index >= 0 && index < SongNameSprites.Length) {
            return SongNameSprites[index];
        }
        return null;
    }

    /// <summary>
    /// This uses the same lookup as LoadGameUISprite, but searches SongNameSprites on the
    /// "GameSongNameAltas" object.
    /// </summary>
    public static Sprite LoadSongNameSprite(string uiName) {
        GameObject gameAltasObject = GameObject.Find("GameSongNameAltas");
        UISpriteAltas clickeffectAltas = gameAltasObject.GetComponent<UISpriteAltas>();
        Sprite sprite = clickeffectAltas.GetSongNameSpriteByName(uiName);
        if (sprite != null) {
            return sprite;
        }
        return null;
    }

    /// <summary>
    /// This is the general form of GetIndex and GetSongNameIndex, applied to whichever array is
    /// passed in. Its parameter hides the Sprites field, so the field is not searched here.
    /// </summary>
    int GetSpriteIndex(Sprite[] Sprites,string spriteName) {
        int foundIndex = -1;
        for (int i = 0; i < Sprites.Length; i++) {
            if (Sprites[i].name.Equals(spriteName)) {
                foundIndex = i;
            }
        }
        return foundIndex;
    }

    public Sprite GetChooseSongAltasSpriteByName(string spriteName) {
        int index = GetSpriteIndex(ChooseSongSprites, spriteName);
        if (index >= 0 && index < ChooseSongSprites.Length) {
            return ChooseSongSprites[index];
        }
        return null;
    }

    /// <summary>
    /// This searches the ChooseSongSprites array on the "GameSongNameAltas" object.
    /// </summary>
    public static Sprite LoadChooseSongSprite(string uiName) {
        GameObject gameAltasObject = GameObject.Find("GameSongNameAltas");
        UISpriteAltas clickeffectAltas = gameAltasObject.GetComponent<UISpriteAltas>();
        Sprite sprite = clickeffectAltas.GetChooseSongAltasSpriteByName(uiName);
        if (sprite != null) {
            return sprite;
        }
        return null;
    }

    private static string ChooseSongAltasPath = "newres/ChooseSong/";

    private static string LevelUpAltasPath = "newres/LevelUp/";
    public Sprite GetLevelUpAltasSpriteByName(string spriteName) {
        int index = GetSpriteIndex(LevelUpSprites, spriteName);
        if (index >= 0 && index < LevelUpSprites.Length) {
            return LevelUpSprites[index];
        }
        return null;
    }

    /// <summary>
    /// This searches the LevelUpSprites array on the "GameSongNameAltas" object.
    /// </summary>
    public static Sprite LoadLevelUpSprite(string uiName) {
        GameObject gameAltasObject = GameObject.Find("GameSongNameAltas");
        UISpriteAltas clickeffectAltas = gameAltasObject.GetComponent<UISpriteAltas>();
        Sprite sprite = clickeffectAltas.GetLevelUpAltasSpriteByName(uiName);
        if (sprite != null) {
            return sprite;
        }
        return null;
    }

    private static string GameAltasPath = "newres/Game/";

    public Sprite GetGameAltasSpriteByName(string spriteName) {
        int index = GetSpriteIndex(GameSprites, spriteName);
        if (index >= 0 && index < GameSprites.Length) {
            return GameSprites[index];
        }
        return null;
    }

    /// <summary>
    /// This searches the GameSprites array on the "GameSongNameAltas" object, not on "GameUIAltas".
    /// </summary>
    public static Sprite LoadGameSprite(string uiName) {
        GameObject gameAltasObject = GameObject.Find("GameSongNameAltas");
        UISpriteAltas clickeffectAltas = gameAltasObject.GetComponent<UISpriteAltas>();
        Sprite sprite = clickeffectAltas.GetGameAltasSpriteByName(uiName);
        if (sprite != null) {
            return sprite;
        }
        return null;
    }
}
