/*
 * Handles the horizontal CD carousel on the song-choice screen. Pointer down records the start
 * position, and each drag moves CDarray by the pointer's change and marks the gesture as a drag.
 * Pointer up either ends the drag or, for a tap, picks the CD under the pointer and updates the
 * album, song list and selection. Every position is mapped into a 750 by 1334 space centred on the
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class CDDragEvent : MonoBehaviour, IDragHandler,IPointerDownHandler,IPointerUpHandler
{
    public GameObject CDarray;
    bool isDrag = false;
    public Vector3 startpoint;
   
    public Image[] _CDs;

    public ChooseSongEvent _chooseSongEvent;
    // Use this for initialization
    private void Awake()
    {
    }

    public void OnPointerUp(PointerEventData data)
    {
        if (isDrag)
        {
            isDrag = false;
        }
        else
        {
            Vector3 vPos = Input.mousePosition;
            //以屏幕左下角为(0,0)始的坐标，转换为以屏幕中心为(0,0)点的坐标  
            Vector3 posMouse1 = new Vector3(750.0f * vPos.x / Screen.width - 375, ((1334.0f) * vPos.y / Screen.height) - 667, 0);
            for (int i = 0; i < _CDs.Length; i++)
            {
                // A tap within 94.5 units of a CD's position selects it, and the loop stops at the
                // first match.
                Vector2 parentPos = _CDs[i].transform.parent.transform.localPosition;
                Vector2 cdPos = new Vector2(_CDs[i].transform.localPosition.x + parentPos.x, parentPos.y);
                //跟每个cd比较
                if (Vector2.Distance(cdPos, posMouse1) < 94.5f)
                {
                    // Albums count from 1, so CD index i selects album i+1 and shows list
                    // "CDSong_" plus i+1.
                    UserData.setCurAlbum(i + 1);
                    //点选哪个就变大。其他都变小,并且产生光环阴影。并且清除之前的SelectedString。根据选择的cd来激活指定的StringList
                    _CDs[i].GetComponent<CDBoxItem>().SelectCD();
                    string songlistcdrul = "CDSong_" + (i + 1);
                    this.transform.parent.Find("SongList").Find(songlistcdrul).gameObject.SetActive(true);
                    this.transform.parent.Find("SelectImage").Find("SelectControl").gameObject.SetActive(true);
                    _chooseSongEvent.initSongItems();
                    _chooseSongEvent.changeTheAlbumAndCache(i);
                    // Every other CD is unselected and its song list hidden, leaving only the
                    // chosen album's list active.
                    for (int b = 0; b < _CDs.Length; b++)
                    {
                        if(b!=i)
                        {
                            string songlistcdrul1 = "CDSong_" + (b + 1);
                            this.transform.parent.Find("SongList").Find(songlistcdrul1).gameObject.SetActive(false);
                            _CDs[b].GetComponent<CDBoxItem>().UnSelectCD();
                        }

                    }
                    break;
                }
            }
        }

    }

    //2018/4/8一定要慢慢拖动,但是如果只有2张图的话就不用那么麻烦了
    public void OnDrag(PointerEventData data)
    {
        // Setting isDrag makes the next pointer-up end the drag instead of counting as a tap.
        isDrag = true;
        Debug.Log("start" + startpoint);
        Vector3 vPos = Input.mousePosition;
        //以屏幕左下角为(0,0)始的坐标，转换为以屏幕中心为(0,0)点的坐标  
        Vector3 posMouse1 = new Vector3(750.0f*vPos.x / Screen.width-375, ((1334.0f) * vPos.y / Screen.height) - 667, 0);

        Vector3 movepoint = posMouse1;
        Debug.Log("movepoint" + movepoint);
        //关键计算出来相对距离再给图片
        Vector3 point = new Vector3(CDarray.transform.localPosition.x + (movepoint.x - startpoint.x), CDarray.transform.localPosition.y, 0);
       //做范围边界处理
        if (point.x >= -259.5f)
        {
            // x is kept within -789 to -259.5, the carousel's scroll range.
            point.x = -259.5f;
        }
        else if (point.x <= -789f)
        {
            point.x = -789f;
        }
        CDarray.transform.localPosition = point;//喏，居然这个也可以改变值
        Debug.Log("thispoint" + CDarray.transform.localPosition);
        // Moving startpoint to the current pointer makes each drag event apply only its own
        // increment.
        startpoint = movepoint;//这个startPoint几乎就是不断更新不断进行图片修改就好了

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Vector3 vPos = Input.mousePosition;
        //以屏幕左下角为(0,0)始的坐标，转换为以屏幕中心为(0,0)点的坐标  
        Vector3 posMouse1 = new Vector3(750.0f * vPos.x / Screen.width - 375, ((1334.0f) * vPos.y / Screen.height) - 667, 0);
        // Seeds startpoint so the first drag measures from the press position.
        startpoint = posMouse1;

    }




}
