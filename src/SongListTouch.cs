using UnityEngine;

/// <summary>
/// Shows the song list of one album (0-based) and hides the others.
/// </summary>
public class SongListTouch : MonoBehaviour
{
    public GameObject SongList; // ChooseCanvas/SongList, holding CDSong_1..CDSong_6

    public void SetTheSongListFromIndex(int index)
    {
        for (int i = 0; i < 6; i++)
        {
            SongList.transform.Find("CDSong_" + (i + 1)).gameObject.SetActive(i == index);
        }
    }

    public void MoveTheSongListFromIndex(int index)
    {
        SetTheSongListFromIndex(index);
    }
}
