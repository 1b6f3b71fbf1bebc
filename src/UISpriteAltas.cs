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
        if(index >= 0 && index < Sprites.Length) {
            return Sprites[index];
        }
        return null;
    }

    int GetIndex(string spriteName) {
        int temp = -1;
        for(int i= 0; i < Sprites.Length; i++) {
         if(Sprites[i].name.Equals(spriteName)) {
                temp = i;
            }
        }
        return temp;
    }

    public static Sprite LoadGameUISprite(string uiName) {
        GameObject gameAltasObject = GameObject.Find("GameUIAltas");
        UISpriteAltas clickeffectAltas = gameAltasObject.GetComponent<UISpriteAltas>();
        Sprite temp2 = clickeffectAltas.GetSpriteByName(uiName);
        if (temp2 != null){
            return temp2;
        }
        return null;
    }
   
     int GetSongNameIndex(string spriteName) {
        int temp = -1;
        for (int i = 0; i < SongNameSprites.Length; i++) {
            if (SongNameSprites[i].name.Equals(spriteName)) {
                temp = i;
            }
        }
        return temp;
    }


    public Sprite GetSongNameSpriteByName(string spriteName) {
        int index = GetSongNameIndex(spriteName);
        if (index >= 0 && index < SongNameSprites.Length) {
            return SongNameSprites[index];
        }
        return null;
    }

    public static Sprite LoadSongNameSprite(string uiName) {
        GameObject gameAltasObject = GameObject.Find("GameSongNameAltas");
        UISpriteAltas clickeffectAltas = gameAltasObject.GetComponent<UISpriteAltas>();
        Sprite temp2 = clickeffectAltas.GetSongNameSpriteByName(uiName);
        if (temp2 != null) {
            return temp2;
        }
        return null;
    }

    int GetSpriteIndex(Sprite[] Sprites,string spriteName) {
        int temp = -1;
        for (int i = 0; i < Sprites.Length; i++) {
            if (Sprites[i].name.Equals(spriteName)) {
                temp = i;
            }
        }
        return temp;
    }

    public Sprite GetChooseSongAltasSpriteByName(string spriteName) {
        int index = GetSpriteIndex(ChooseSongSprites, spriteName);
        if (index >= 0 && index < ChooseSongSprites.Length) {
            return ChooseSongSprites[index];
        }
        return null;
    }

    public static Sprite LoadChooseSongSprite(string uiName) {
        GameObject gameAltasObject = GameObject.Find("GameSongNameAltas");
        UISpriteAltas clickeffectAltas = gameAltasObject.GetComponent<UISpriteAltas>();
        Sprite temp2 = clickeffectAltas.GetChooseSongAltasSpriteByName(uiName);
        if (temp2 != null) {
            return temp2;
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

    public static Sprite LoadLevelUpSprite(string uiName) {
        GameObject gameAltasObject = GameObject.Find("GameSongNameAltas");
        UISpriteAltas clickeffectAltas = gameAltasObject.GetComponent<UISpriteAltas>();
        Sprite temp2 = clickeffectAltas.GetLevelUpAltasSpriteByName(uiName);
        if (temp2 != null) {
            return temp2;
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

    public static Sprite LoadGameSprite(string uiName) {
        GameObject gameAltasObject = GameObject.Find("GameSongNameAltas");
        UISpriteAltas clickeffectAltas = gameAltasObject.GetComponent<UISpriteAltas>();
        Sprite temp2 = clickeffectAltas.GetGameAltasSpriteByName(uiName);
        if (temp2 != null) {
            return temp2;
        }
        return null;
    }
}
