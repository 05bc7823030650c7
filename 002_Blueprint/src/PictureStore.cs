/*
 * Keeps per-task illustrative pictures in parallel lists that share one index, plus name-keyed
 * dictionaries for visibility and rate. Textures load from Resources, and each picture's position,
 * screen size and rate are saved to a JSON settings file. PicInitialize must run first because it
 * sets the resource prefix and file path, then reloads the saved pictures. PicCheck adds a picture
 * the first time it is asked for, and SetValid or SetInvalid show and hide it. Show draws the
 * visible pictures and offers a save button in editor mode, and Move lets the editor drag them
 * with the left mouse button.
 */
using UnityEngine;
using System.Collections.Generic;
using Blueprint.extension.Tools;
using Motion.MotionPlatform;

public class PictureStore
{
    /// <summary>
    /// 自动时间生成结束前，MotionCoroutine等待图片信息处理完成（置为true）
    /// </summary>
    public bool AutoTimeLabel = false;

    /// <summary>
    /// Set when a press lands on a visible picture and cleared on release; only then does a held
    /// button move anything.
    /// </summary>
    private bool _isMoving;

    
    /// <summary>
    /// PicNameList, Picture, PicPosList and PicResolution are parallel: index i in each belongs to
    /// the same picture, and only AddPic and Clear change their length, so they stay aligned.
    /// </summary>
    private List<string> PicNameList = new List<string>();
    /// <summary>
    /// Having a key here also marks the picture as loaded, which is how PicCheck avoids loading it
    /// twice.
    /// </summary>
    public Dictionary<string, bool> PicSwitch = new Dictionary<string, bool>();
    private List<Texture2D> Picture = new List<Texture2D>();
    private List<Rect> PicPosList = new List<Rect>();
    /// <summary>
    /// Holds the requested rate unclamped, although sizes are computed with the rate capped at 1.
    /// </summary>
    private Dictionary<string, float> PicRate = new Dictionary<string, float>();
    /// <summary>
    /// Screen size at which each stored position was recorded; SetRate divides by it to rescale to
    /// the current screen.
    /// </summary>
    private List<Vector2> PicResolution = new List<Vector2>();

    /// <summary>
    /// Names queued to be hidden together when the motion ends, kept free of duplicates.
    /// </summary>
    private List<string> _toBeInvalid = new List<string>();

	private string _prefixPath = string.Empty;
	private string _filePath = string.Empty;

	/// <summary>
	/// Stays -1 until the first drag starts and is only read while _isMoving is true.
	/// </summary>
	private int _movingIndex = -1;
    /// <summary>
    /// Offset from the picture's top-left corner to the press point, so the picture keeps its grip
    /// point instead of jumping to the cursor.
    /// </summary>
    private Vector2 _cornerDiff = Vector2.zero;
    private Vector2 _movingVec = Vector2.zero;
    private Rect _movingRect = new Rect(0,0,100,100);

    /// <summary>
    /// Reloads only when both the folder and the settings file exist; otherwise the current lists
    /// are left as they are.
    /// </summary>
    public void PicInitialize(string task_name)
	{
		// The prefix is a Resources path that picture names are appended to; the settings file
		// sits under the task root in the same folder name.
		_prefixPath = "_Sketch/" + MotionPlatformData.projectName + "/" + task_name + "/_图片/";
		_filePath = MotionPlatformData.taskRootPath + task_name + "/_图片/PictureStore.json";

		if (System.IO.Directory.Exists(MotionPlatformData.taskRootPath + task_name + "/_图片") && System.IO.File.Exists(_filePath)) 
		{
			Clear();
			PicReadIn(_filePath);
		}
	}
	
	// 检查图片是否已经加载，PicSwitch使用默认false，表示图片没有显示出来
	public bool PicCheck(string pic_name, float pic_rate)
	{
         // Returns true when the picture is already known or has just been loaded, and false only
         // when the texture can't be loaded. A new picture goes to the bottom-right corner: a
         // 400x300 texture at rate 0.5 on a 1920x1080 screen gets the rect (1720, 930, 200, 150).
         if (!PicSwitch.ContainsKey(pic_name))
         {
             Texture2D tex = Resources.Load(_prefixPath + pic_name) as Texture2D;

             if (tex != null)
             {
                 float rate = pic_rate;
                 // The cap only limits the drawn size; the original pic_rate is still stored and
                 // written.
                 if (rate > 1f)
                     rate = 1f;

                 Rect picR = new Rect(Screen.width - tex.width * rate, Screen.height - tex.height * rate, tex.width * rate, tex.height * rate);
                 Vector2 res = new Vector2(Screen.width, Screen.height);
                 AddPic(pic_name, tex, picR, res, pic_rate);
                 // Saved at once, so the next PicInitialize for this task reloads the picture at
                 // this corner position.
                 PicWriteIn(pic_name, new Vector2(picR.x, picR.y), pic_rate);
                 return true;

             }
             else
             {
                 Debug.LogWarning(_prefixPath + pic_name + "，该图片无法从图片文件夹加载，请检查！");
                 return false;
             }
         }
        return true;
	}
	
	/// <summary>
	/// Each entry is keyed by picture name, and its values at 1, 2 and 3 are read as POS,
	/// RESOLUTION and RATE, following the head order used by PicWriteIn.
	/// </summary>
	private void PicReadIn(string file_path)
	{
		JsonOperator jop = new JsonOperator();
		Blueprint.Data.BlueTableSet bts = jop.Blue_JsonReader(file_path);
        if (bts == null)
        {
            Debug.LogWarning(file_path + "，该文件读入出错！");
            return;
        }

		for (int i=0; i<bts.Count; i++)
		{
			string pic_name = bts[i].ID;
			Texture2D tex = Resources.Load(_prefixPath + pic_name) as Texture2D;
            if (tex != null)
            {
                string temp = bts[i][0][1].ToString();
				string pos_s = temp;

				temp = bts[i][0][2].ToString();
				string res_s = temp;

                // POS and RESOLUTION are stored as "x,y" text, as PicWriteIn writes them.
                string[] temp_s = pos_s.Split(',');
                Vector2 pos = new Vector2(float.Parse(temp_s[0]), float.Parse(temp_s[1]));

                temp_s = res_s.Split(',');
				Vector2 res = new Vector2(float.Parse(temp_s[0]), float.Parse(temp_s[1]));

                float rate = float.Parse(bts[i][0][3].ToString());

                // The rect takes the texture's native size; the stored rate only changes the size
                // once SetRate is called.
                Rect picR = new Rect(pos.x, pos.y, tex.width, tex.height);

                AddPic(pic_name, tex, picR, res, rate);
            }
            else
                Debug.LogWarning(_prefixPath + pic_name + "，该图片不存在！");
		}
	}
	
	/// <summary>
	/// Writes a default position of 30,30 and rate 1 with the current screen size.
	/// </summary>
	public void PicWriteIn(string pic_name)
	{
		// The head order must match the content rows and the indexes PicReadIn reads back.
		string[] head = {"PATH", "POS", "RESOLUTION", "RATE"};

		string[,] content = new string[head.Length, 1];
		
		content[0, 0] = _prefixPath + pic_name;
		content[1, 0] = 30 + "," + 30;
		content[2, 0] = Screen.width + "," + Screen.height;
		content[3, 0] = 1.ToString();
		
		JsonOperator jop = new JsonOperator();
		jop.JsonWriter(_filePath, pic_name, head, content, false);
	}

    /// <summary>
    /// Same as the default writer, but records the given rate.
    /// </summary>
    public void PicWriteIn(string pic_name, float pic_rate)
	{
		string[] head = {"PATH", "POS", "RESOLUTION", "RATE"};
		
		string[,] content = new string[head.Length, 1];
		
		content[0, 0] = _prefixPath + pic_name;
		content[1, 0] = 30 + "," + 30;
		content[2, 0] = Screen.width + "," + Screen.height;
		content[3, 0] = pic_rate.ToString();
		
		JsonOperator jop = new JsonOperator();
		jop.JsonWriter(_filePath, pic_name, head, content, false);
	}
    
    /// <summary>
    /// Records the real position; PicCheck and the editor save button use this overload.
    /// </summary>
    public void PicWriteIn(string pic_name, Vector2 pic_pos, float pic_rate)
    {
        string[] head = { "PATH", "POS", "RESOLUTION", "RATE" };

        string[,] content = new string[head.Length, 1];

        content[0, 0] = _prefixPath + pic_name;
        content[1, 0] = pic_pos.x + "," + pic_pos.y;
        // The current screen size is recorded so that later rescaling divides by the resolution
        // the position was taken at.
        content[2, 0] = Screen.width + "," + Screen.height;
        content[3, 0] = pic_rate.ToString();

        JsonOperator jop = new JsonOperator();
        jop.JsonWriter(_filePath, pic_name, head, content, false);
    }

	// PicSwitch使用默认false
	public void AddPic(string pic_name, Texture2D picture, Rect pic_pos, Vector2 pic_res, float pic_rate)
	{
		// Dictionary.Add throws on a repeated name, so PicCheck only calls this for names not yet
		// in PicSwitch.
		PicNameList.Add(pic_name);
		PicSwitch.Add(pic_name, false);
		Picture.Add(picture);
		PicPosList.Add(pic_pos);
		PicRate.Add(pic_name, pic_rate);
		PicResolution.Add(pic_res);
	}
	
	/// <summary>
	/// Unknown names are ignored, so showing a picture before PicCheck has loaded it does nothing.
	/// </summary>
	public void SetValid(string pic_name)
	{
		if (PicSwitch.ContainsKey(pic_name))
			PicSwitch[pic_name] = true;
	}
	
	public void SetInvalid(string pic_name)
	{
		if (PicSwitch.ContainsKey(pic_name))
			PicSwitch[pic_name] = false;
	}

	public void SetAllInvalid()
	{
		// Hides everything but leaves the after-motion queue as it is.
		for(int i=0; i<PicNameList.Count; i++)
			PicSwitch[PicNameList[i]] = false;
	}
	
	/// <summary>
	/// Rescales a picture's rect from its recorded resolution to the current screen at the given
	/// rate while keeping the texture's aspect ratio.
	/// </summary>
	public void SetRate(string pic_name, float rate)
	{
		if (PicRate.ContainsKey(pic_name))
		{
			PicRate[pic_name] = rate;
			
			int index = PicNameList.IndexOf(pic_name);
			
			// The position scales by the screen ratio: x = 960 recorded at width 1920 becomes 640
			// on a 1280-wide screen. The 100x100 size is replaced below.
			Rect newPos = new Rect(PicPosList[index].x/PicResolution[index].x*Screen.width, PicPosList[index].y/PicResolution[index].y*Screen.height, 100, 100);
			
			float demoRate = 1f;
			if (rate > 1f)
				demoRate = 1f;
			else
				demoRate = rate;
			
			// Example: a 400x300 texture at rate 0.5, recorded at 1920x1080 and shown at
			// 1280x1080, gives width 400*0.5/1920*1280 = 133.3 and height 300*0.5/1080*1080 = 150.
			newPos.width = Picture[index].width*demoRate/PicResolution[index].x*Screen.width;
			newPos.height = Picture[index].height*demoRate/PicResolution[index].y*Screen.height;
			
			// The size never exceeds the texture's native size.
			if (newPos.width > Picture[index].width)
				newPos.width = Picture[index].width;
			if (newPos.height > Picture[index].height)
				newPos.height = Picture[index].height;
			
			// Screen scaling can stretch one axis more than the other, so the larger relative side
			// is shrunk to match the smaller. In the example 133.3/400 = 0.33 is less than 150/300
			// = 0.5, so the second branch sets the height to 300*0.33 = 100.
			if (newPos.width/Picture[index].width > newPos.height/Picture[index].height)
			{
				float width = newPos.width;
				newPos.width = Picture[index].width*(newPos.height/Picture[index].height);

                // When the old centre lies in the right half, x moves right by the removed width,
                // so the right edge stays where it was.
                if (newPos.x + width / 2 >= Screen.width / 2)
                    newPos.x += Mathf.Abs(width - newPos.width);
			}
			else if (newPos.width/Picture[index].width < newPos.height/Picture[index].height)
			{
				float height = newPos.height;
				newPos.height = Picture[index].height*(newPos.width/Picture[index].width);

                // The bottom edge is kept the same way: at y 930 with old height 150, 930+75 is at
                // least 540, so y moves by 50 to 980 and the bottom stays at 1080.
                if (newPos.y + height / 2 >= Screen.height / 2)
                    newPos.y += Mathf.Abs(height - newPos.height);
			}
			
			PicPosList[index] = newPos;
		}
	}
	
	public void Clear()
	{
		PicNameList.Clear();
		PicSwitch.Clear();
		Picture.Clear();
		PicPosList.Clear();
		PicRate.Clear();
		PicResolution.Clear();

        _toBeInvalid.Clear();
	}

    public void AfterMotionAdd(string pic_name)
    {
        if (_toBeInvalid.IndexOf(pic_name) == -1)
            _toBeInvalid.Add(pic_name);
    }

    /// <summary>
    /// Hides every queued picture, then empties the queue so the next motion starts fresh.
    /// </summary>
    public void InvalidAfterMotion()
    {
        for (int i = 0; i < _toBeInvalid.Count; i++)
        {
            SetInvalid(_toBeInvalid[i]);
        }

        _toBeInvalid.Clear();
    }

    /// <summary>
    /// Drops the queue without hiding anything.
    /// </summary>
    public void AfterMotionClear()
    {
        _toBeInvalid.Clear();
    }
	
	public void Show()
	{
       // IMGUI draws in call order, so later pictures in the list appear on top.
       for (int i=0; i<PicNameList.Count; i++)
        {
            if (PicSwitch.ContainsKey(PicNameList[i]) && PicSwitch[PicNameList[i]])
                GUI.Label(PicPosList[i], Picture[i]);
        }

        // && short-circuits, so the button is only created in editor mode while some picture is
        // visible. It saves each visible picture's current top-left corner, the current screen
        // size and its stored rate.
        if (PicSwitch.ContainsValue(true) && Motion.MotionPlatform.Motion_Data.isEditor && GUI.Button(new Rect(Screen.width - 200, 100, 100f, 30f), "获取当前位置"))
        {
            for (int i = 0; i < PicNameList.Count; i++)
            {
                if (PicSwitch[PicNameList[i]])
                    PicWriteIn(PicNameList[i], new Vector2(PicPosList[i].x, PicPosList[i].y), PicRate[PicNameList[i]]);
            }
        }
    }

    public void Move()
    {
        if (PicSwitch.ContainsValue(true) && Motion.MotionPlatform.Motion_Data.isEditor)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Input.mousePosition has its origin at the bottom-left and GUI rects at the
                // top-left, so y is flipped.
                Vector2 guiMousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);

                // The loop doesn't break, so with overlapping pictures the last match wins, which
                // is also the one drawn on top.
                for (int i = 0; i < PicNameList.Count; i++)
                {
                    if (PicSwitch[PicNameList[i]] && PicPosList[i].Contains(guiMousePos))
                    {
                        _isMoving = true;
                        _movingIndex = i;

                        _cornerDiff = guiMousePos - new Vector2(PicPosList[i].x, PicPosList[i].y);
                    }
                }
            }
            if (Input.GetMouseButton(0) && _isMoving)
            {
                _movingVec.x = Input.mousePosition.x;
                _movingVec.y = Screen.height - Input.mousePosition.y;

                // While the button is held, the rect follows the cursor minus the grip offset and
                // keeps its size.
                _movingRect = new Rect(_movingVec.x - _cornerDiff.x, _movingVec.y - _cornerDiff.y, PicPosList[_movingIndex].width, PicPosList[_movingIndex].height);
                PicPosList[_movingIndex] = _movingRect;
            }
            // Releasing the button ends the drag even if the cursor has left the picture.
            if (Input.GetMouseButtonUp(0))
            {
                _isMoving = false;
            }
        }
        
    }
}
