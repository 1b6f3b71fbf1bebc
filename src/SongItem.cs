/*
 * Handles one song row: a tap on an interactable row saves the song as the album's last pick,
 * tints the row yellow, passes its index to ChooseSongEvent.resetSongItemButton and calls
 * ChangeMusicFromFade; the other methods switch the row between its locked, unlocked and chosen
 * looks.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One song row under ChooseCanvas/SongList/CDSong_n, in song order; its own Button picks the song.
/// </summary>
public class SongItem : MonoBehaviour
{
    public int index = 0;
    public ChooseSongEvent chooseSongEvent;
    public Image LeftButton; // the row's image, dimmed while locked and tinted while chosen
    public GameObject NewSongImage; // the "new" badge

    public void ChooseTheSong()
    {
        // Locked rows ignore the call even when it is made directly rather than through the
        // Button.
        if (!GetComponent<Button>().interactable)
        {
            return;
        }
        int album = UserData.getCurAlbum();
        // Song ID is album times 100 plus the 1-based song: album 2, index 3 gives 204.
        UserData.setEachAlbumLastSongForID(album, album * 100 + index + 1);
        UserData.setLastChooseSongIndex(album, index);
        chooseTheButton();
        chooseSongEvent.resetSongItemButton(index);
        chooseSongEvent.ChangeMusicFromFade();
    }

    public void ShowTheNewSongImage()
    {
        NewSongImage.SetActive(true);
    }

    public void DisapperTheNewSongImage()
    {
        NewSongImage.SetActive(false);
    }

    public void unLockTheButton()
    {
        GetComponent<Button>().interactable = true;
        LeftButton.color = new Color(1, 1, 1, 1f);
    }

    public void LockTheButton()
    {
        GetComponent<Button>().interactable = false;
        LeftButton.color = new Color(1, 1, 1, 0.5019608f);
    }

    public void chooseTheButton()
    {
        GetComponent<Button>().interactable = true;
        LeftButton.color = Color.yellow;
    }

    public void closeTheButton()
    {
        // Locked rows keep their dimmed look; only interactable rows go back to white.
        if (GetComponent<Button>().interactable)
        {
            unLockTheButton();
        }
    }
}
