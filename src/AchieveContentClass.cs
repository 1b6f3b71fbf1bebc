/*
 * Fills in one achievement row. initData stores the row number, achievement id and target value,
 * then writes a label made from the id's kind and the number into the child Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchieveContentClass : MonoBehaviour
{
    public int No = 0;
    public int ID = 0;
    public int Number = 0;
    public bool isunlock = false;
    void Start()
    {

    }
    public void initData(int no,int id, int number)
    {

        No = no;
        ID = id;
        Number = number;
        string label = "";
        // Each known AchieveEnum id maps to a prefix with the number appended. For example,
        // _MaxCombo_ with 50 gives "MaxCombo50". Any other id shows "Null".
        switch (id)
        {
            case (int)AchieveEnum._CompleteGame_:          
                label = "ComleteGame" +number;
                break;
            case (int)AchieveEnum._MaxCombo_:
                label = "MaxCombo" +number;
                break;
            case (int)AchieveEnum._MaxScore_:
                label = "MaxScore" + number;
                break;
            case (int)AchieveEnum._AccumulateScore_:
                label = "AccumulateScore" + number;
                break;

            case (int)AchieveEnum._AccumulateGold_:
                label = "AccumulateGold" + number;
                break;
            default:
                label = "Null";
                break;
        }
          transform.Find("Text").GetComponent<Text>().text = label;
    }



}
