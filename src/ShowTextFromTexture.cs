/*
 * Draws an integer as a row of digit images made from NumberPrefabs, setting each digit through
 * CustomFontTextureNumber.changeTexture. With isGold set, it follows the player's gold from
 * UserData every frame. Otherwise changeNumber stores a value and raises istest, so the next
 * Update draws it once and then clears the flag. showText reuses the digit images it already has,
 * creates any that are missing, destroys extras and lays the row out from the leading digit.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShowTextFromTexture : MonoBehaviour
{

    public List<Image> _Images = new List<Image> ();


    public int number = 0;

    public bool isGold = true;

    public bool istest = false;

    public GameObject NumberPrefabs;

    // Use this for initialization
    void Start () {
        if (isGold)
        {
            number = UserData.getPlayerGold();
            istest = true;
        }
        // The list is emptied here, so images assigned in the inspector are no longer tracked,
        // although they are not destroyed.
        _Images = new List<Image>();
    }
	
	// Update is called once per frame
	void Update () {
        if (istest)
        {
            if (!isGold)
            {
                istest = false;
            }
            else
            {
                this.number = UserData.getPlayerGold();
            }
            showText(number);
        }
    }

    public void changeNumber(int _goalnumber) {
        this.number = _goalnumber;
        this.istest = true;
    }

    private void showText(int score = -1) {
        bool isNew = false;
        // A score of -1, which is the default, is replaced by the stored player gold.
        if (score == -1) {
            score = UserData.getPlayerGold();
        }

        int _index = 0;
        int _num = score;
        int _allnum = _num.ToString().Length;
        // Digits are taken least significant first, so _Images[0] holds the ones digit. The loop
        // stops with the leading digit left in _num. For example, 305 writes 5 at index 0 and 0 at
        // index 1, then leaves 3 for index 2 below.
        while ((_num / 10) != 0) {
            int _index_num_0 = _num % 10;
            if (_Images.Count -1 >= _index) {
                _Images[_index].GetComponent<CustomFontTextureNumber>().changeTexture(_index_num_0);
            }
            else
            {
                GameObject newNumber = Instantiate(NumberPrefabs, Vector3.zero, Quaternion.identity);
                newNumber.transform.SetParent(this.transform);
                newNumber.transform.localPosition = Vector3.zero;
                newNumber.transform.localScale = new Vector3(1f, 1f, 1f);
                newNumber.GetComponent<CustomFontTextureNumber>().changeTexture(_index_num_0);
                _Images.Add(newNumber.GetComponent<Image>());
                isNew = true;
            }
            _num /= 10;
            _index++;
        }

        int _index_num = _num % 10;
        if (_Images.Count - 1 >= _index)
        {
            _Images[_index].GetComponent<CustomFontTextureNumber>().changeTexture(_index_num);
        }
        else
        {
            GameObject newNumber = Instantiate(NumberPrefabs, Vector3.zero, Quaternion.identity);
            newNumber.transform.SetParent(this.transform);
            newNumber.transform.localPosition = Vector3.zero;
            newNumber.transform.localScale = new Vector3(1f, 1f, 1f);
            newNumber.GetComponent<CustomFontTextureNumber>().changeTexture(_index_num);
            _Images.Add(newNumber.GetComponent<Image>());
            isNew = true;
            // _index moves past the leading digit only when a new image was added. When an image
            // was reused, _index still points at the leading digit's slot, so in both cases the
            // images from index 0 up to _index are kept.
            _index++;

        }

        if (_Images.Count - 1 > _index) {
            // Extra images are removed from the end backwards and destroyed. For example, drawing
            // 305 after 12345 leaves _index at 2 and removes the images at indices 4 and 3.
            for (int i = _Images.Count - 1; i > _index; i--) {
                Image one = _Images[i];
                _Images.Remove(_Images[i]);
                DestroyImmediate(one.gameObject);
            }
        }

        for (int i = _Images.Count - 1; i >=0; i--)
        {
            Image one = _Images[i];
            Vector2 size = _Images[i].GetComponent<RectTransform>().sizeDelta;
            // Each image is placed at x = 18 * (Count - 1 - i), so the leading digit sits at 0 and
            // each lower digit sits 18 units further right. With three digits, indices 2, 1 and 0
            // land at 0, 18 and 36.
            one.transform.localPosition = new Vector3(18 * (_Images.Count -1- i), 0, 0);
        }
    }
}
