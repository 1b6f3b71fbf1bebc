using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilder
{
    /// <summary>The small scene of the original test scripts: the objects ChangeColor and Test find
    /// by name, and one object each for TestMove, testrandom, testtouch and audioTest.</summary>
    public static void BuildTestScene()
    {
        Transform canvas = Obj("Canvas", null).transform;
        // Only bg and dark carry Test; bg_1 and dark_1 are plain images at (-200, 400) and (200,
        // 400).
        Obj("bg", canvas, typeof(Image), typeof(Test)).GetComponent<Image>().color = new Color(0.9f, 0.4f, 0.3f);
        Obj("dark", canvas, typeof(Image), typeof(Test)).GetComponent<Image>().color = new Color(0.3f, 0.1f, 0.1f);
        Obj("bg_1", canvas, new Vector3(-200, 400, 0), typeof(Image));
        Obj("dark_1", canvas, new Vector3(200, 400, 0), typeof(Image));
        Btn("ChangeColor", canvas).gameObject.AddComponent<ChangeColor>();
        Obj("TestMove", canvas, new Vector3(100, 0, 0), typeof(TestMove));
        Obj("testrandom", canvas, typeof(testrandom));
        Obj("testtouch", canvas, new Vector3(0, -400, 0), typeof(Image), typeof(testtouch));
        GameObject audio = Obj("audioTest", canvas, new Vector3(0, -200, 0), typeof(Image), typeof(AudioSource), typeof(audioTest));
        AudioSource source = audio.GetComponent<AudioSource>();
        // The song starts looping as soon as the scene is built. A missing clip makes
        // Resources.Load return null and leaves the source silent.
        source.clip = Resources.Load<AudioClip>("music/Album_1/Song_1");
        source.loop = true;
        source.Play();
        audio.GetComponent<audioTest>().audio = source;
        audio.GetComponent<audioTest>().obj = audio;
    }
}
