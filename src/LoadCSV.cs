/*
 * Parses CSV text assets loaded from Resources into game tables. Text goes through readcsv, which
 * drops blank and #-prefixed lines and splits each line with split and makefield; getDirectory
 * then keys each row by its first field. Each loader hands that dictionary to one table reader,
 * which finds the header row by its fixed first-cell name, matches every other row's cells to
 * header titles by index and registers one record per row with GameConfig, AchievementLayer or
 * MissionManager. Every row list holds each field twice in a row, and the readers rely on that
 * layout.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using System;
using System.Linq;
using System.ComponentModel.Design;
using System.Globalization;
public class LoadCSV : MonoBehaviour
{
    public Array Array;

    /// <summary>
    /// Path prefix relative to a Resources folder, prepended to Filename by LoadCSV_toDirectory;
    /// the static loaders repeat the same literal.
    /// </summary>
    private string DataPath = "Data/";

    /// <summary>
    /// Loads synchronously despite being a coroutine: the callback fires with the parsed table
    /// before the single one-frame yield. Resources.Load returns null for a missing asset, so the
    /// asset must exist or reading its text throws.
    /// </summary>
    public IEnumerator LoadCSV_toDirectory(string Filename, toDirectoryCallBack LoadCBK)
    {
        string path = DataPath + Filename;
        TextAsset binAsset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
        Dictionary<string, List<string>> CSVData1 = getDirectory(readcsv(binAsset.text.ToString()));
        LoadCBK(CSVData1);

        yield return 0;
    }

    /// <summary>
    /// Synchronous form of the same pipeline, feeding the level reader; the loaders after it differ
    /// only in which reader receives the dictionary, and each throws if the named asset is absent.
    /// </summary>
    public static void LoadCSVGameLevel_immediately(string Filename)
    {
        string path = "Data/" + Filename;
        TextAsset binAsset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
        Dictionary<string, List<string>> CSVData1 = getDirectory(readcsv(binAsset.text.ToString()));
        QueueMissionReadAndSave(CSVData1);
    }

	public static void LoadCSVSongIDLevel_immediately(string Filename)
	{
		string path = "Data/" + Filename;
		TextAsset binAsset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
		Dictionary<string, List<string>> CSVData1 = getDirectory(readcsv(binAsset.text.ToString()));
		SongLevelReadReally(CSVData1);
	}

	public static void LoadCSVBossIDLevel_immediately(string Filename)
	{
		string path = "Data/" + Filename;
		TextAsset binAsset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
		Dictionary<string, List<string>> CSVData1 = getDirectory(readcsv(binAsset.text.ToString()));
		BossLevelReadReally(CSVData1);
	}

    public static void LoadCSV_immediately(string Filename)
    {
        string path = "Data/" + Filename;
        TextAsset binAsset = Resources.Load(path,typeof(TextAsset)) as TextAsset;
		Dictionary<string, List<string>> CSVData1 = getDirectory(readcsv(binAsset.text.ToString()));
        EndLessLevel(CSVData1);
    }
    public static void LoadCSV_immediatelyToMission(string Filename)
    {
        string path = "Data/" + Filename;
        TextAsset binAsset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
        Dictionary<string, List<string>> CSVData1 = getDirectory(readcsv(binAsset.text.ToString()));
        MissionData(CSVData1);
    }
    public static void LoadCSVNEWNEWNEWNEW(string Filename)
    {
        string path = "Data/" + Filename;
        TextAsset binAsset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
        Dictionary<string, List<string>> CSVData1 = getDirectory(readcsv(binAsset.text.ToString()));
        AchievementContent(CSVData1);
    }
    /// <summary>
    /// 获取完整读取路径
    /// </summary>
    /// <param name="Filename">载入的文件名</param>
    /// <returns></returns>
    string GetFilepath(string Filename)
    {
        string filepath;
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                filepath = "jar:file://" + Application.dataPath + "!/assets/" + Filename + ".csv";
                Debug.Log(filepath);
                break;
            case RuntimePlatform.IPhonePlayer:
                filepath = Application.dataPath + "/Raw/" + Filename + ".csv";
                break;
            case RuntimePlatform.WindowsPlayer:
                filepath = "file://" + Application.dataPath + "/StreamingAssets/" + Filename + ".csv";
                break;
            default:
                filepath = "file://" + Application.dataPath + "/StreamingAssets/" + Filename + ".csv";
                break;
        }
        Debug.Log(filepath);
        return filepath;
    }
    /// <summary>
    /// 携程读取
    /// </summary>
    /// <param name="filepath">路径</param>
    /// <returns></returns>
    IEnumerator LoadWWW(string filepath, Action<string> loadCBK)
    {
        // Yields until the request finishes; on error the callback gets the error message in place
        // of the file text, through the same string parameter.
        WWW www = new WWW(filepath);
        yield return www;
        string CSVText = "";
        if (!String.IsNullOrEmpty(www.error))
        {
            CSVText = www.error;
        }
        else
        {
            CSVText = www.text;
        }
        loadCBK(CSVText);
    }
    /// <summary>
    /// 预先按行切割文件，先平摊到列表中
    /// </summary>
    /// <param name="strin"></param>
    /// <returns></returns>
    public static List<List<string>> readcsv(string strin)
    {
        // Defaults to UTF-8; the BOM check in the overload matches only UTF-8 bytes.
        return readcsv(strin, UTF8Encoding.UTF8);
    }
    public static List<List<string>> readcsv(string strin, Encoding encoding)
    {
        List<List<string>> Tdata = new List<List<string>>();
        // Dropping carriage returns first lets both CRLF and LF files split on the newline alone.
        strin = strin.Replace("\r", string.Empty);
        string[] lines = strin.Split('\n');
        if (lines.Length > 0)
        {
            // A UTF-8 BOM survives as U+FEFF at the start of the first line; re-encoding exposes
            // it as EF BB BF, and cutting those three bytes lets the header's first cell match its
            // name.
            byte[] btarr = encoding.GetBytes(lines[0]);
            //UTF8文本的三个字节0XEF 0XBB 0XBF
            if (btarr.Length >= 3 && btarr[0] == 0XEF && btarr[1] == 0XBB && btarr[2] == 0XBF)
            {
                lines[0] = encoding.GetString(btarr, 3, (btarr.Length - 3));
            }
        }
        for (int i = 0; i < lines.Length; i++)
        {
            // Empty lines and lines starting with # are treated as comments and never become rows.
            if (String.IsNullOrEmpty(lines[i]) || lines[i].StartsWith("#"))
                continue;
            List<string> line = split(lines[i], encoding);
            Tdata.Add(line);
        }
        return Tdata;
    }
    /// <summary>
    /// Scans the line byte by byte; bytes of multi-byte UTF-8 characters never equal the ASCII
    /// cases, so they are copied through. Commas end a field only outside quotes, and quotes stay
    /// in bl for makefield to resolve. Each field is appended twice, first by makefield and then by
    /// decoding bl, which makefield has already trimmed in place, so a row a,b yields [a, a, b, b].
    /// </summary>
    static List<string> split(string line, Encoding encoding)
    {
        byte[] data = encoding.GetBytes(line);
        List<string> datalines = new List<string>();
        int lastc = data.Length - 1;

        List<byte> bl = new List<byte>();
        // Flips at every quote, so an escaped "" inside a quoted field toggles twice and leaves
        // the state unchanged.
        bool isopen = false;//是否对引号计数
        for (int i = 0; i < data.Length; i++)
        {
            switch ((Char)data[i])
            {
                case ','://字段分割符
                    if (isopen)
                    {
                        bl.Add(data[i]);
                    }
                    else
                    {
                        datalines.Add(makefield(ref bl, encoding));//塞数据
                        datalines.Add(encoding.GetString(bl.ToArray()));//输出结果
                        bl.Clear(); //清除字节暂存器
                    }
                    break;
                case '\"':
                    {
                        isopen = !isopen;
                        bl.Add((byte)'\"');//加入这个标志字符
                    }
                    break;
                case '\\':/**//***
                         如果是右斜线，当作转义字符 
                         ***/
                    {
                        // Backslash escapes: \n becomes a line feed, \t a tab and \r is dropped;
                        // with any other following character the backslash is kept and that
                        // character is read on the next pass. A trailing backslash is kept as is.
                        if (i < lastc)
                        {
                            switch ((Char)data[i + 1])
                            {
                                case 'n':
                                    bl.Add(0x0a);
                                    i++;
                                    break;
                                case 't':
                                    bl.Add(0x09);
                                    i++;
                                    break;
                                case 'r':
                                    i++;
                                    break;
                                default:
                                    bl.Add(0x5c);
                                    break;
                            }
                        }
                        else
                        {
                            bl.Add(0x5c);
                        }
                    }
                    break;
                default:
                    bl.Add(data[i]);
                    break;
            }
        }
        // The last field has no trailing comma, so it is flushed here; a line ending in a comma
        // therefore ends with two empty entries.
        datalines.Add(makefield(ref bl, encoding));//塞最后一段的数据
        datalines.Add(encoding.GetString(bl.ToArray()));//输出最后的结果
        bl.Clear();
        return datalines;
    }
    /// <summary>
    /// Turns raw field bytes into text and changes bl in place. For example, the bytes "a""b" first
    /// lose their outer quotes, giving a""b. At the first inner quote the next byte is also a
    /// quote, so one is removed and the index steps past the kept one, giving a"b. A lone quote
    /// anywhere else is dropped.
    /// </summary>
    private static string makefield(ref List<byte> bl, Encoding encoding)
    {
        if (bl.Count > 1 && bl[0] == 0x22 && bl[bl.Count - 1] == 0x22)//去除最前面和最后面的引号
        {
            bl.RemoveAt(0);
            bl.RemoveAt(bl.Count - 1);
        }
        for (int i = 0; i < bl.Count; )
        {
            // 由于"本身作为数据字符被转义为""，所以这里对相邻的""，保留一个
            if (bl[i] == 0x22)
            {
                if (i < bl.Count - 1 && bl[i + 1] == 0x22)//相同数据只保留一个
                {
                    bl.RemoveAt(i + 1);
                    i++;
                }
                else//非相同数据的引号是系统给进树里的，必须去除
                {
                    bl.RemoveAt(i);
                }
            }
            else
            {
                i++;
            }
        }
        return encoding.GetString(bl.ToArray());
    }
    /// <summary>
    /// Keys each row by its first field; rows with an empty first field are skipped, and a repeated
    /// key keeps the later row. Readers look up their header row by its fixed first-cell name, so a
    /// data row starting with that same name would replace the header.
    /// </summary>
    public static Dictionary<string, List<string>> getDirectory(List<List<string>> listin)
    {
        Dictionary<string, List<string>> dic = new Dictionary<string, List<string>>();

        for (int i = 0; i < listin.Count; i++)
        {
            if (String.IsNullOrEmpty(listin[i][0]))
                continue;
            dic[listin[i][0]] = listin[i];
        }
        return dic;
    }
	public delegate void toDirectoryCallBack(Dictionary<string, List<string>> csvdata);
    /// <summary>
    /// Builds one LevelData per non-header row of the table whose header is keyed "Level". Header
    /// and data rows share the doubled layout, so Titles[i] lines up with pair.Value[i] and each
    /// column is applied twice with the same result. A data row longer than the header throws on
    /// Titles[i], and unknown titles are ignored.
    /// </summary>
    public static void QueueMissionReadAndSave(Dictionary<string,List<string>> grid)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        #region 载入CSV文件

        List<string> Titles = grid["Level"];
        foreach (KeyValuePair<string, List<string>> pair in grid)
        {
            if (pair.Value[0] == "Level") continue;

            LevelData ld = new LevelData();
            
            for (int i = 0; i < pair.Value.Count; i++)
            {
                string sl = pair.Value[i];
                #region 数据
                // A quoted cell may hold commas, so each cell is split again. Scalar fields keep
                // the last part, while array fields such as DeepRangeWidth get one element per
                // part, e.g. "0.5,1.5" gives {0.5, 1.5}.
                string[] temparr = sl.Split(',');
                if (Titles[i] == "Level")
                {
                    for (int j = 0; j < temparr.Length; j++)
                    {
                        ld.curLevel =int.Parse(temparr[j]);
                    }
                }
                else if (Titles[i] == "ShallowSpeed")
                {
                    for (int j = 0; j < temparr.Length; j++)
                    {
                        // InvariantCulture makes '.' the decimal separator regardless of device
                        // locale.
                        ld.ShallowSpeed = float.Parse(temparr[j], CultureInfo.InvariantCulture);
                    }
                }
				else if (Titles[i] == "DeepSpeed")
				{
					for (int j = 0; j < temparr.Length; j++)
					{
						ld.DeepSpeed = float.Parse(temparr[j], CultureInfo.InvariantCulture);
					}
				}

           
				else if (Titles[i] == "DeepRangeWidth")
				{
					ld.DeepRangeWidth = new float[temparr.Length];
					for (int j = 0; j < temparr.Length; j++)
					{
						ld.DeepRangeWidth[j] = float.Parse(temparr[j], CultureInfo.InvariantCulture);
					}
				}
				else if (Titles[i] == "DeepAllWidth")
				{
					for (int j = 0; j < temparr.Length; j++)
					{
						ld.DeepAllWidth = float.Parse(temparr[j], CultureInfo.InvariantCulture);
					}
				}
				else if (Titles[i] == "DeepMinWidth")
				{
					for (int j = 0; j < temparr.Length; j++)
					{
						ld. DeepMinWidth= float.Parse(temparr[j], CultureInfo.InvariantCulture);
					}
				}
				else if (Titles[i] == "ShallowRangeWidth")
				{
					ld.ShallowRangeWidth = new float[temparr.Length];
					for (int j = 0; j < temparr.Length; j++)
					{
						ld.ShallowRangeWidth[j] = float.Parse(temparr[j], CultureInfo.InvariantCulture);
					}
				}
				else if (Titles[i] == "ShallowAllWidth")
				{
					ld.ShallowAllWidth = new float[temparr.Length];
					for (int j = 0; j < temparr.Length; j++)
					{
						ld.ShallowAllWidth[j] = float.Parse(temparr[j], CultureInfo.InvariantCulture);
					}
				}
				else if (Titles[i] == "ShallowMinWidth")
				{
					for (int j = 0; j < temparr.Length; j++)
					{
						ld.ShallowMinWidth = float.Parse(temparr[j], CultureInfo.InvariantCulture);
					}
				}
				else if (Titles[i] == "sdShowBegan")
				{
					for (int j = 0; j < temparr.Length; j++)
					{
						ld.sdShowBegan = float.Parse(temparr[j], CultureInfo.InvariantCulture);
					}
				}
				sb.Append(sl);

				#endregion

			}
            GameConfig.addLevelData(ld);
        }
        #endregion
    }

	/// <summary>
	/// Reads a transposed table: the row keyed "ID/Line" holds song IDs across its columns, and
	/// rows keyed "1" to "10" hold each song's level per line. Field k sits at slot 2k, so k runs
	/// from 1 to Count/2 - 1. For example, ID/Line,101,102 has 6 slots, giving k = 1 and 2 and IDs
	/// 101 and 102 from slots 2 and 4. All ten line rows must exist and be at least as wide.
	/// </summary>
	public  static void SongLevelReadReally(Dictionary<string,List<string>> grid)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();

		#region 载入CSV文件

		for (int i = 1; i < grid["ID/Line"].Count/2; i++)
		{

			SongIdAndEachLevel ld = new SongIdAndEachLevel();
			ld.LineLevel = new List<int>();
		
			string idText = grid["ID/Line"][i * 2];
		
			ld.ID = int.Parse(idText);
			for (int j = 0; j < 10; j++)
			{
				int lineLevel =int.Parse( grid[(j+1).ToString()][i*2]); 
				ld.LineLevel.Add(lineLevel);
			}


			GameConfig.addEachSOngIdAndEachLevels(ld);
		}
		#endregion
	}

	/// <summary>
	/// Same layout as SongLevelReadReally but with forty line rows keyed "1" to "40", registered as
	/// boss entries.
	/// </summary>
	public static void BossLevelReadReally(Dictionary<string, List<string>> grid)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();

		#region 载入CSV文件

		for (int i = 1; i < grid["ID/Line"].Count / 2; i++)
		{

			SongIdAndEachLevel ld = new SongIdAndEachLevel();
			ld.LineLevel = new List<int>();

			string idText = grid["ID/Line"][i * 2];

			ld.ID = int.Parse(idText);
			for (int j = 0; j < 40; j++)
			{
				int lineLevel = int.Parse(grid[(j + 1).ToString()][i * 2]);
				ld.LineLevel.Add(lineLevel);
			}


			GameConfig.addBossSongIdAndEachLevels(ld);
		}
		#endregion
	}


    /// <summary>
    /// Same header-matching scheme as the level reader, with the header row keyed "No" and only the
    /// ID, Number and No columns read; each row goes to AchievementLayer.
    /// </summary>
    public static void AchievementContent(Dictionary<string, List<string>> grid)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        #region 载入CSV文件

        List<string> Titles = grid["No"];
        foreach (KeyValuePair<string, List<string>> pair in grid)
        {
            if (pair.Value[0] == "No") continue;

            AchieveData ld = new AchieveData();

            for (int i = 0; i < pair.Value.Count; i++)
            {
                string sl = pair.Value[i];
                #region 数据
                string[] temparr = sl.Split(',');
                if (Titles[i] == "ID")
                {
                    for (int j = 0; j < temparr.Length; j++)
                    {
                        ld.ID = int.Parse(temparr[j]);
                    }
                }
                else if (Titles[i] == "Number")
                {
                    for (int j = 0; j < temparr.Length; j++)
                    {
                        ld.Number = int.Parse(temparr[j]);
                    }
                }
                else if (Titles[i] == "No")
                {
                    for (int j = 0; j < temparr.Length; j++)
                    {
                        ld.No = int.Parse(temparr[j]);
                    }
                }
                sb.Append(sl);
				#endregion

			}
			AchievementLayer .addAchieveData(ld);
        }
        #endregion
    }

	/// <summary>
	/// Header row keyed "Line"; reads the Line and Level columns into one BaseEndlessData per row
	/// for GameConfig.
	/// </summary>
	public static void EndLessLevel(Dictionary<string, List<string>> grid)
	{
		#region 载入CSV文件

		List<string> Titles = grid["Line"];
		foreach (KeyValuePair<string, List<string>> pair in grid)
		{
			if (pair.Value[0] == "Line") continue;

			BaseEndlessData ld = new BaseEndlessData();

			for (int i = 0; i < pair.Value.Count; i++)
			{
				string sl = pair.Value[i];
				#region 数据
				string[] temparr = sl.Split(',');
				if (Titles[i] == "Line")
				{
					for (int j = 0; j < temparr.Length; j++)
					{
						ld.Line = int.Parse(temparr[j]);
					}
				}
				else if (Titles[i] == "Level")
				{
					for (int j = 0; j < temparr.Length; j++)
					{
						ld.Level = int.Parse(temparr[j]);
					}
				}
			

				
			#endregion

		}
			GameConfig.addBaseEndlessData(ld);
	}
	#endregion
}

	/// <summary>
	/// Header row keyed "序号"; maps each known column to a MissionData field and stores the record
	/// with MissionManager under a group number taken from the ID.
	/// </summary>
	public static void MissionData(Dictionary<string, List<string>> grid)
	{
		#region 载入CSV文件

		List<string> Titles = grid["序号"];
		foreach (KeyValuePair<string, List<string>> pair in grid)
		{
			if (pair.Value[0] == "序号") continue;

			int id = 0;
			MissionData ld = new MissionData();

			for (int i = 0; i < pair.Value.Count; i++)
			{
				string sl = pair.Value[i];
				#region 数据
				string[] temparr = sl.Split(',');
				if (Titles[i] == "序号")
				{
					for (int j = 0; j < temparr.Length; j++)
					{
						ld.MissionNo = int.Parse(temparr[j]);
					}
				   
				}
				else if (Titles[i] == "ID")
				{
					for (int j = 0; j < temparr.Length; j++)
					{
						ld.ID = int.Parse(temparr[j]);
						// The group number is the first character of the ID text, e.g. ID 2103
						// gives 2; an ID starting with a non-digit makes int.Parse throw.
						id = int.Parse(temparr[j].First().ToString());
					}
				}
				else if (Titles[i] == "夜店等级")
				{
					for (int j = 0; j < temparr.Length; j++)
					{
						ld.needClubLevel = int.Parse(temparr[j]);
					}
				}
				else if (Titles[i] == "任务名称")
				{
					for (int j = 0; j < temparr.Length; j++)
					{
						ld.MissionName = temparr[j];
					}
				}
				else if (Titles[i] == "任务类型")
				{
					// Only five fixed labels set _MissionType; any other text leaves the value
					// that new MissionData() gave it.
					for (int j = 0; j < temparr.Length; j++)
					{
						if (temparr[j] == "收集歌曲")
							ld._MissionType = MissionType._NormalMusic_;
						else if (temparr[j] == "Boss任务")
							ld._MissionType = MissionType._Boss_;
						else if (temparr[j] == "夜店升级")
							ld._MissionType = MissionType._ClubLevel_;
						else if (temparr[j] == "积分达成")
							ld._MissionType = MissionType._GoalType_;
						else if (temparr[j] == "连击达成")
							ld._MissionType = MissionType._ComboType_;
                    }
				}
				else if (Titles[i] == "任务描述")
				{
					for (int j = 0; j < temparr.Length; j++)
					{
						ld.MissionCompleteMethod =temparr[j];
                    }
				}
				else if (Titles[i] == "判定方法")
				{
					for (int j = 0; j < temparr.Length; j++)
					{
						ld.MissionIntro =temparr[j];
                    }
				}
				else if (Titles[i] == "判定渠道")
				{
					for (int j = 0; j < temparr.Length; j++)
					{
						ld.MissionMode = temparr[j];
                    }
				}
				else if (Titles[i] == "具体数值")
				{
					for (int j = 0; j < temparr.Length; j++)
					{
						ld.CompleteNumber =temparr[j];
                    }
				}
				else if (Titles[i] == "奖励方式")
				{
					for (int j = 0; j < temparr.Length; j++)
					{
						ld.CompleteAward =temparr[j];
                    }
				}
				else if (Titles[i] == "奖励数值")
				{
					for (int j = 0; j < temparr.Length; j++)
					{
						ld.AwardNumber = float.Parse(temparr[j], CultureInfo.InvariantCulture);
                    }
				}
			
				#endregion

			}
            MissionManager.addMissionData(id, ld);
        }
        #endregion
    }
}
