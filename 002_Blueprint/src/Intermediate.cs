/*
 * Static glue between the exam flow and a remote score service. StartCase watches the student task
 * ID and opens the matching hierarchy case through the FunctionManager given to Init. ExamStart,
 * ExamTime, ExamInfo and ExamTotalScore build JSON fragments in GarreFenParams, written with ”
 * characters that Upload later swaps for plain double quotes. ExamFinish joins them into one
 * payload for UploadScore, which posts it with an MD5 sign and, on a reply containing "true",
 * posts the spreadsheets registered through SetSheetName. A failed upload sets UpResult, and
 * QuitWindow then offers a retry or stores the payload AES-encrypted in the Documents folder.
 */
using UnityEngine;
using System.IO;
using System.IO.Ports;
using System.Net;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Data;

using System.Collections.Generic;
using Sketch.Framework;
using Motion.MotionPlatform;

public class Intermediate  
{	
	/// <summary>
	/// Set only by Init; until then StartTask does nothing.
	/// </summary>
	private static FunctionManager st_TaskManager = null;

	/// <summary>
	/// Last task ID seen by StartCase, so a repeated ID does not reopen the same case.
	/// </summary>
	private static string _oldTask = string.Empty;
	
	/// <summary>
	/// Set true by Upload when the reply lacks "true" or an exception is caught; nothing in this
	/// class sets it back to false.
	/// </summary>
	public static bool UpResult = false;
	
	/// <summary>
	/// Only cleared here, by either button of QuitWindow.
	/// </summary>
	public static bool Change = false;
	/// <summary>
	/// Keyed by a hierarchy FoldStr; -1 marks a task that was opened but has no recorded score.
	/// CompareScore looks entries up by MotionPlatformData.taskName.
	/// </summary>
	public static Dictionary<string,float> TaskScore = new Dictionary<string, float>();
	/// <summary>
	/// Sheet name to task name. Upload sends "&lt;sheet name&gt;.xls" from Documents for every
	/// entry whose value equals the current task name.
	/// </summary>
	public static Dictionary<string,string> Table = new Dictionary<string,string>();
	
	public static void Init(FunctionManager tmp)
	{
		st_TaskManager = tmp;
	}
	
	/// <summary>
	/// Closes the exam window. If the exam had not started, the task manager is told to return to
	/// exercise mode, which needs Init to have run; otherwise only the started flag is cleared.
	/// </summary>
	public static void AboutExam()//衔接考试流程
	{
		if(FuncPara.examWindow)	
        {	  
			FuncPara.examWindow = false;	
			FuncPara.examConfirm = false;
			if(!FuncPara.examStart)
			{	    
				st_TaskManager.ExamState("return_exercise");
			}
			else
			{
				FuncPara.examStart = false;
			}
		}
	}

    /// <summary>
    /// Intended to be polled. An empty ID is ignored; for the sequence "A", "A", "B" StartTask runs
    /// once for "A" and once for "B".
    /// </summary>
    public static void StartCase()
    {
        if (GarreFenParams.STU_TASK != string.Empty)
        {
            if (_oldTask != GarreFenParams.STU_TASK)
            {
                StartTask(GarreFenParams.STU_TASK);
            }

            _oldTask = GarreFenParams.STU_TASK;
        }
    }

    /// <summary>
    /// Builds the lookup key from the ID, e.g. "3" gives "Case3". The case's FoldStr is added to
    /// TaskScore with -1 only the first time, then the case is opened by ID, FoldStr and display
    /// string. An unknown key is only logged.
    /// </summary>
    static void StartTask(string taskID)
    {
        if (st_TaskManager != null)
        {
            var caseName = "Case" + taskID;
            if (HierarchyMenu.HierarchyMenuClass._hierarchyIDDic.ContainsKey(caseName))
            {
                if (!TaskScore.ContainsKey(HierarchyMenu.HierarchyMenuClass._hierarchyIDDic[caseName].FoldStr))
                {
                    TaskScore.Add(HierarchyMenu.HierarchyMenuClass._hierarchyIDDic[caseName].FoldStr, -1f);
                }

                st_TaskManager.Hierarchy(HierarchyMenu.HierarchyMenuClass._hierarchyIDDic[caseName].ID,
                                         HierarchyMenu.HierarchyMenuClass._hierarchyIDDic[caseName].FoldStr,
                                         HierarchyMenu.HierarchyMenuClass._hierarchyIDDic[caseName].ChineseDisplayStr);
            }
            else
            {
                Debug.Log("请确认任务ID！" + caseName);
            }
        }
    }
	
	/// <summary>
	/// False only when a score exists for the current task name and is strictly greater than
	/// GarreFenParams.Score. Stored 80 and new 75 gives false; stored 80 and new 80, stored -1, or
	/// no entry give true.
	/// </summary>
	public static bool CompareScore()//做完一次，比较成绩
	{
		if (TaskScore.ContainsKey (MotionPlatformData.taskName) && TaskScore[MotionPlatformData.taskName] > GarreFenParams.Score)
		{
			return  false;
		}
		return  true;
	}
	
	/// <summary>
	/// The first task name registered for a sheet is kept; later calls with the same name change
	/// nothing.
	/// </summary>
	public static void SetSheetName(string name)
	{
		if (!Table.ContainsKey (name))
		{
			Table.Add(name, MotionPlatformData.taskName);	
		}
	}
	
	#region  控制调用的函数
	public  static void FillStudentInfo()
	{
		FuncPara.studentName = GarreFenParams.STU_NAME;
		FuncPara.studentID = GarreFenParams.STU_ID;
	}

    /// <summary>
    /// Uploads only when CompareScore allows it.
    /// </summary>
    static void UploadScore(string score)
    {
        if (CompareScore())
        {
            Upload(score);
        }
    }

    /// <summary>
    /// Builds a zero-padded "year-MM-dd HH:mm:ss" timestamp, e.g. month 3, day 5, 9:07:03 give
    /// "03", "05" and "09:07:03".
    /// </summary>
    public static void ExamStart()
    {
        if (GarreFenParams.IsSuccess)
        {
            string mon = string.Empty;
            if (System.DateTime.Now.Month < 10)
            {
                mon = "0" + System.DateTime.Now.Month;
            }
            else
            {
                mon = System.DateTime.Now.Month.ToString();
            }

            string day = string.Empty;
            if (System.DateTime.Now.Day < 10)
            {
                day = "0" + System.DateTime.Now.Day;
            }
            else
            {
                day = System.DateTime.Now.Day.ToString();
            }

            string hour = string.Empty;
            if (System.DateTime.Now.Hour < 10)
            {
                hour = "0" + System.DateTime.Now.Hour;
            }
            else
            {
                hour = System.DateTime.Now.Hour.ToString();
            }

            string min = string.Empty;
            if (System.DateTime.Now.Minute < 10)
            {
                min = "0" + System.DateTime.Now.Minute;
            }
            else
            {
                min = System.DateTime.Now.Minute.ToString();
            }

            string sec = string.Empty;
            if (System.DateTime.Now.Second < 10)
            {
                sec = "0" + System.DateTime.Now.Second;
            }
            else
            {
                sec = System.DateTime.Now.Second.ToString();
            }

            string nowTime = System.DateTime.Now.Year + @"-" + mon + @"-" + day + @" " + hour + @":" + min + @":" + sec;
            // Ends in a comma because ExamFinish places it directly before the exam length
            // fragment.
            GarreFenParams.CopyTimeNow = "”StartTime”:”" + nowTime + "”,";
        }
    }
	
	public static void ExamFinish()
	{
        if (GarreFenParams.IsSuccess)
        {
            // Order is base info, start time, length, score, step list. ExamScore ends in "}],"
            // and so closes the BaseInfo array before ExamInfo is appended, and the final "}"
            // closes the object. The result stays in Updata so QuitWindow can send it again.
            GarreFenParams.Updata = "{”BaseInfo”:[{”customId”:”" + GarreFenParams.CUSTOMID +
                                  "”,”ID”:”" + GarreFenParams.STU_ID +
                                  "”,”UserName”:”" + GarreFenParams.STU_NAME +
                                  "”,”ResourceID”:”" + GarreFenParams.ResourceID +
                                  "”,”TaskID”:”" + GarreFenParams.STU_TASK +
                                  "”," + GarreFenParams.CopyTimeNow +
                                  GarreFenParams.ExamLength +
                                  GarreFenParams.ExamScore +
                                  "”ExamInfo”:" + GarreFenParams.ExamInfo2Updata + "}";
            UploadScore(GarreFenParams.Updata);
        }
	}

    /// <summary>
    /// "start" records the start value; any other type ends the timing, stores the length fragment
    /// and zeroes both values so the next pair starts fresh.
    /// </summary>
    public static void ExamTime(string type, float time_value)
    {
        if (GarreFenParams.IsSuccess)
        {
            if (type == "start")
            {
                GarreFenParams.Start_Time = time_value;
            }
            else
            {
                GarreFenParams.Finish_Time = time_value;
                string time = GetTime(GarreFenParams.Start_Time, GarreFenParams.Finish_Time);
                GarreFenParams.ExamLength = "”ExamLength”:”" + time + "”,";
                GarreFenParams.Finish_Time = 0.0f;
                GarreFenParams.Start_Time = 0.0f;
            }
        }
    }
    /// <summary>
    /// Works on start minus finish. ExamTime only calls this under IsSuccess, which returns whole
    /// seconds, e.g. 125.7 gives "125". The other branch gives HH:MM:SS: 3725 gives h=1, m=62%60=2,
    /// s=3725-3600-120=5, so "01:02:05"; hours are not wrapped at 24.
    /// </summary>
    static string GetTime(float start, float finish)
    {
        float timeSecond = 2700;
        timeSecond = start - finish;
        if (GarreFenParams.IsSuccess)
        {
            return (Mathf.FloorToInt(timeSecond).ToString());
        }
        else
        {
            string morningtime = "00:00:00";
            string hour = string.Empty;
            int h = Mathf.FloorToInt(timeSecond / 3600);
            if (h < 10)
            {
                hour = "0" + h.ToString();
            }
            else
            {
                hour = h.ToString();
            }

            string min = string.Empty;
            int m = Mathf.FloorToInt(timeSecond / 60) % 60;
            if (m < 10)
            {
                min = "0" + m.ToString();
            }
            else
            {
                min = m.ToString();
            }

            string sec = string.Empty;
            int s = Mathf.FloorToInt(timeSecond - h * 3600 - m * 60);
            if (s < 10)
            {
                sec = "0" + s.ToString();
            }
            else
            {
                sec = s.ToString();
            }

            morningtime = hour + ":" + min + ":" + sec;
            return morningtime;
        }
    }

    /// <summary>
    /// Type 1 starts the array with the first step and is the only value that resets the string; 2
    /// appends a middle step; any other value appends the last step and closes the array. Types 1,
    /// 2, 3 give "[{...},{...},{...}]".
    /// </summary>
    public static void ExamInfo(int type, string index_str, string description_str, string score_str)
    {
        if (GarreFenParams.IsSuccess)
        {
            if (type == 1)
            {
                GarreFenParams.ExamInfo2Updata = "[{”Index”:”" + index_str + "”,”StepName”:”" + description_str + "”,”Score”:”" + score_str + "”},";
            }
            else if (type == 2)
            {
                GarreFenParams.ExamInfo2Updata += "{”Index”:”" + index_str + "”,”StepName”:”" + description_str + "”,”Score”:”" + score_str + "”},";
            }
            else
            {
                GarreFenParams.ExamInfo2Updata += "{”Index”:”" + index_str + "”,”StepName”:”" + description_str + "”,”Score”:”" + score_str + "”}]";
            }
        }
    }

    public static void ExamTotalScore(float score)
    {
        if (GarreFenParams.IsSuccess)
        {
            // Kept as a number for CompareScore as well as in the JSON fragment.
            GarreFenParams.Score = score;
            GarreFenParams.ExamScore = "”TotalScore”:”" + score.ToString() + "”}],";
        }
    }

    /// <summary>
    /// GUI.Window callback for the failed-upload dialog. Both buttons clear Change. Confirm retries
    /// through UploadScore; cancel, when CompareScore allows, writes the payload encrypted to disk.
    /// </summary>
    public static void QuitWindow(int WindowID)
	{		
		// Copied so the shared label style can be restored at the end and other GUI code keeps its
		// look.
		GUIStyle savedLabelStyle = new GUIStyle(GUI.skin.label);
		GUI.skin.label = FuncPara.defaultSkin.label;	
        GUI.skin.label.font = FuncPara.defaultFont;
		GUI.skin.label.fontSize = 19;
		GUI.skin.label.normal.textColor = Color.white;			
	    if (PlatformLanguage.IsEnglish)
	    {
	        GUI.Label(new Rect(10, 5, 200, 30), "Upload failed");
	    }
	    else
	    {
	        GUI.Label(new Rect(10, 5, 200, 30), "上传失败");
	    }
		
		GUI.skin.label.fontSize = 17;
		GUI.skin.label.normal.textColor = Color.black ;
       
	    if (!PlatformLanguage.IsEnglish)
	    {
		    GUI.Label(new Rect(35, 60,240, 200), "是否再次上传考试成绩？");
	    }
	    else
	    {
	        GUI.Label(new Rect(35, 60, 240, 200), "Upload the test again ？");
	    }
		
        if (PlatformLanguage.IsEnglish)
        {
			if(GUI.Button(new Rect(50,130,100,35),"confirm",FuncPara.sty_SquareBtn))
			{

                Change = false;
			    UploadScore(GarreFenParams.Updata);
			}
        }
        else
        {
            
			if(GUI.Button(new Rect(50,130,100,35),"确定",FuncPara.sty_SquareBtn))
			{

                Change = false;
			    UploadScore(GarreFenParams.Updata);
			}
        }

        if (PlatformLanguage.IsEnglish)
        {
			if(GUI.Button(new Rect(170,130,100,35),"cancel",FuncPara.sty_SquareBtn))
			{
                Change = false;
				 if(CompareScore())
				{			
					AESScore(GarreFenParams.Updata);	
				}
			}
        }
			else if(GUI.Button(new Rect(170,130,100,35),"取消",FuncPara.sty_SquareBtn))
			 
			{
                Change = false;
				 if(CompareScore())
				{			
					AESScore(GarreFenParams.Updata);
				}
			}
		

		GUI.skin.label = savedLabelStyle;
		// Lets the user drag the dialog by its body.
		GUI.DragWindow();
	}


    /// <summary>
    /// Writes Base64 text to Documents/&lt;task name&gt;&lt;student ID&gt;.txt, replacing any
    /// earlier file of that name.
    /// </summary>
    static void AESScore(string score)
    {		
		
		//加密存储考试成绩
        string folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
        score = AesEncrypt(score, "YOUR_AES_KEY_16B");
        File.WriteAllText(folderPath + @"/" + MotionPlatformData.taskName + GarreFenParams.STU_ID + ".txt", score);
		
	}


    /// <summary>
    /// Null or empty input returns null. The key string's UTF-8 bytes are the AES key, so they must
    /// be 16, 24 or 32 bytes long. ECB with PKCS7 padding: a 10-byte input pads to one 16-byte
    /// block, giving 24 Base64 characters.
    /// </summary>
    public static string AesEncrypt(string str, string key)
    {
        if (string.IsNullOrEmpty(str))
        {
            return null;
        }

        Byte[] toEncryptArray = Encoding.UTF8.GetBytes(str);

        RijndaelManaged rm = new RijndaelManaged
        {
            Key = Encoding.UTF8.GetBytes(key),
            Mode = System.Security.Cryptography.CipherMode.ECB,
            Padding = System.Security.Cryptography.PaddingMode.PKCS7
        };

        ICryptoTransform cTransform = rm.CreateEncryptor();
        Byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }
	
    /// <summary>
    /// Returns the UTF-8 MD5 digest as 32 lowercase hex characters.
    /// </summary>
    public static string MD5(string str)
    {
      //把字符串放入byte数组            
        //这是一种md5算法的写法而已            
        byte[] result = ((HashAlgorithm)System.Security.Cryptography.CryptoConfig.CreateFromName("MD5")).ComputeHash(Encoding.UTF8.GetBytes(str));
        StringBuilder sb = new StringBuilder(16);

        for (int i = 0; i < result.Length; i++)
        {
            sb.Append(result[i].ToString("x2",System.Globalization.CultureInfo.InvariantCulture));
        }
        return sb.ToString(); 
    }
                           
	/// <summary>
	/// An empty payload is skipped without touching UpResult.
	/// </summary>
	public static void Upload(string score)
    {
		if(score!=string.Empty)
		{

            // The quote swap comes before signing, so the sign matches the exact text sent.
            score = score.Replace("”", "\"");
			string sign = MD5(score +"YOUR_SIGN_SALT"); 
			try
			{
            	Encoding UTF8 = new UTF8Encoding();
				// Form-encoded body: the escaped payload as param, then the hex sign.
				string reqData = "param="+Uri.EscapeDataString(score) ;
				reqData += "&sign=" + sign;
            	UnityEngine.Debug.Log(reqData);
            	byte[] paramBytes = UTF8.GetBytes(reqData);
            	HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(GarreFenParams.PathWeb);
            	req.Method = "POST";
            	req.ContentType = "application/x-www-form-urlencoded";
             	req.ContentLength = paramBytes.Length;
             	Stream sendstrrem = req.GetRequestStream();
             	sendstrrem.Write(paramBytes, 0, paramBytes.Length);
             	sendstrrem.Close();
             	HttpWebResponse response = (HttpWebResponse)req.GetResponse();
             	StreamReader sr = new StreamReader(response.GetResponseStream(), System.Text.Encoding.UTF8);
             	string result = sr.ReadToEnd();
             	sr.Close();
             	response.Close();
             	UnityEngine.Debug.Log(result);
				
             	// Any reply not containing "true" counts as a failure and the sheet upload is
             	// skipped.
             	if (result.Contains("true") == false)
             	{
                 	UpResult = true;
                 	return;
             	}
				
				string folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
				
				// Each matching sheet gets its own multipart request.
				foreach (string keytable in Table.Keys) 
				{	
					if(Table[keytable] == MotionPlatformData.taskName)
					{	
						string fileName = keytable + ".xls";
						string filePath = folderPath +@"\"+fileName;
						
                 		String postUrl = GarreFenParams.FileWeb;
						//定义request并设置相关属性
                 		string boundary = "---------------" + DateTime.Now.Ticks.ToString("x");// 时间戳
                 		// 第一部分            
                 		byte[] itemBoundaryBytes = System.Text.Encoding.ASCII.GetBytes("--" + boundary + "\r\n");
                 		//文件路径
                 
                 		FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);// 直接用fileStream读取文件也是二进制流 
                 			
                 		// 结尾部分            
                 		byte[] endBoundaryBytes =
                     			System.Text.Encoding.ASCII.GetBytes("--" + boundary + "--\r\n");

                 		// 名值对信息
                 		string formdataTemplate =
                     		string.Format(
                         		"Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: application/octet-stream\r\n\r\n"
                         		, "file", fileName);
                 		// Header of the file part; the field name is "file" and the filename is
                 		// the sheet file name.
                 		byte[] formitembytes = System.Text.Encoding.UTF8.GetBytes(formdataTemplate);
				
                 		// The whole multipart body is assembled in memory: opening boundary, file
                 		// header, file bytes, then the text fields, then the closing boundary.
                 		MemoryStream ms = new MemoryStream();
                 		ms.Write(itemBoundaryBytes, 0, itemBoundaryBytes.Length);
                 		ms.Write(formitembytes, 0, formitembytes.Length);
                 		byte[] buffer = new byte[1024];
                 		int bytesRead = 0; // =0
                 		while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                 		{ 
                     		ms.Write(buffer, 0, bytesRead);
                 		}
                 		fileStream.Close();
						
                 		// 收集?填信息，格式化成formdata格式。注意最后一个分隔符 
                 		string stringKeyHeader = "\r\n--" + boundary +
                                         "\r\nContent-Disposition: form-data; name=\"{0}\"" +
                                         "\r\n\r\n{1}\r\n";
						
                 		// The text fields reuse the sign computed for the score payload.
                 		Dictionary<string,string> stringDict = new Dictionary<string, string>();
                 		stringDict.Add("userId",GarreFenParams.STU_ID);
                 		stringDict.Add("resourceId",GarreFenParams.ResourceID);
                 		stringDict.Add("taskId",GarreFenParams.STU_TASK);
                 		stringDict.Add("sign",sign);
                 		stringDict.Add("customId",GarreFenParams.CUSTOMID);
				
                  
                 		// Each pair becomes its own form-data part starting on a new line with the
                 		// boundary.
                 		foreach (byte[] formitem in stringDict.Keys.Cast<string>().Select(
                     			key => string.Format(stringKeyHeader, key, stringDict[key]))
                         			.Select(formitem => System.Text.Encoding.UTF8.GetBytes(formitem)))
                 		{
                     		ms.Write(formitem, 0, formitem.Length);
                 		}
						
                 		UnityEngine.Debug.Log(GarreFenParams.STU_ID + "," +GarreFenParams.STU_TASK + "," +GarreFenParams.ResourceID + "," + GarreFenParams.CUSTOMID );
                 		ms.Write(endBoundaryBytes, 0, endBoundaryBytes.Length);
						
               	  		// Rewound so the assembled body can be read back into one array for
               	  		// ContentLength.
               	  		ms.Position = 0;
                 		byte[] tempBuffer = new byte[ms.Length];
                 		ms.Read(tempBuffer, 0, tempBuffer.Length);
                 		ms.Close();
						
                 		HttpWebRequest request = (HttpWebRequest)WebRequest.Create(postUrl);
                 		request.Method = "POST";
                 		// Timeout is in milliseconds, so 100 seconds.
                 		request.Timeout = 100000;
                 		request.ContentType = "multipart/form-data; boundary=" + boundary;
                 		request.ContentLength = tempBuffer.Length;
						
                 		//发送
               	 		Stream requestStream = request.GetRequestStream();
                 		requestStream.Write(tempBuffer, 0, tempBuffer.Length);
                 		requestStream.Close();
                 		// 接受响应 
                 		HttpWebResponse responses = (HttpWebResponse)request.GetResponse();
                 		string data;
                 		using (StreamReader reader = new StreamReader(responses.GetResponseStream(), Encoding.GetEncoding("utf-8")))
                 		{
                     		data = reader.ReadToEnd();
                 		}
                 		responses.Close();
                 		request.Abort();  
                 		UnityEngine.Debug.Log(data);
					}
					
				}
			}
			catch(Exception e)
			{
				// Any failure in either request, including a missing sheet file, lands here;
				// sheets sent before the failure are not undone.
				UnityEngine.Debug.LogError(e.ToString());
				UpResult = true;
			}
		}
		
	}

	#endregion	
	
}
