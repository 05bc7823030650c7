/*
 * Decides whether the trial is still valid by cross-checking an AES-encrypted file against
 * registry entries named after the reversed software name, then refreshes the stored last-use
 * time. Start sets the folder, a default of 30 days and the session start time, then calls Check.
 * BeforeQuit sets the quitting flag and calls Check again, so the time elapsed since Start is
 * passed on to EncryptionRegister.Flag. Check rebuilds whichever of the file or registry entry is
 * missing from the other. CheckProbation then rejects a clock earlier than the last recorded use
 * or past the trial span.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;
using System;
using System.IO;
using Blueprint.framework.security;
using Blueprint.Data;


namespace Blueprint.framework.impl{
	public class EncryptionTimer{
		private string _directoryPath="";
		private string _filePath="";
		private int _probationDays;
		private DateTime _startDateTime;
		private bool _isQuiting;
		private bool _isDebug;
		/// <summary>
		/// Decrypted file lines (first-use time, last-use time, trial days); kept in the field so
		/// the final rewrite can reuse lines one and three, and null until a file has been read.
		/// </summary>
		private string[] tmpArray;

		/// <summary>
		/// Must run before BeforeQuit, since it sets the folder and _startDateTime that Check
		/// relies on.
		/// </summary>
		public bool Start(){
			if(_isDebug==true){
				Debug.Log("EncryptionTimer:Start");
			}
			_directoryPath="C:\\Documents and Settings\\All Users\\Application Data\\Dormevio";
			_filePath="Noitpyrcne.json";
			_probationDays=30;
			_isQuiting=false;
			_startDateTime=DateTime.Now;

			return Check();
		}

		private bool Check(){
			bool flag=false;

			if(!Directory.Exists( _directoryPath )){
				Directory.CreateDirectory(_directoryPath);
			}

					
			string tmpSoftwareName="";

			tmpSoftwareName=EncryptionData.SoftwareName;

			string reverse="";
			// Reverses the name, so "abc" becomes "cba"; the reversed form names both the file and
			// the registry entry.
			for(int i = tmpSoftwareName.Length-1;i >= 0;i--){
				reverse=reverse+tmpSoftwareName[i];
			}
			tmpSoftwareName=reverse;
			
			_filePath=tmpSoftwareName+"_Noitpyrcne.xml";


			// With neither a file nor a registry entry there is no trial record, so the check
			// fails.
			if(!File.Exists(_directoryPath+"\\"+_filePath)&&!EncryptionRegister.IsRegedited(tmpSoftwareName)){
				flag=false;
				if(_isDebug==true){
					Debug.Log("1 fail.");
				}
				return flag;
			}else if(!File.Exists(_directoryPath+"\\"+_filePath)&&EncryptionRegister.IsRegedited(tmpSoftwareName)){

				//write a file 
				WriteInfo(EncryptionRegister.ReadRegedit(tmpSoftwareName,1).ToString(),EncryptionRegister.ReadRegedit(tmpSoftwareName,2).ToString(),EncryptionRegister.ReadRegeditDays(tmpSoftwareName).ToString());
				//calculate time is right or not
				_probationDays=int.Parse(EncryptionRegister.ReadRegeditDays(tmpSoftwareName).ToString());
				if(_isDebug==true){
					Debug.Log("_probationDays:"+_probationDays);
				}
				// Registry-only case: the file was just rebuilt, but tmpArray is not filled here,
				// so the rewrite at the end only runs if an earlier call read the file.
				flag=EncryptionRegister.Flag(tmpSoftwareName,System.DateTime.Now,_probationDays,0);

				if(_isDebug==true){
					Debug.Log("2 maybe.");
				}
			}else if (File.Exists(_directoryPath+"\\"+_filePath)){

				string strTmp=System.IO.File.ReadAllText(_directoryPath+"\\"+_filePath);
				strTmp=NetCryptoHelper.DecryptAes(strTmp,EncryptionData.CompanyID);
				tmpArray=strTmp.Split('\n');

				// File present but no registry entry: the file values are copied into the
				// registry, and only the file times are checked.
				if(!EncryptionRegister.IsRegedited(tmpSoftwareName)){
					//save in regedit
					string tmpStartTime=((System.Object)tmpArray[0]).ToString();
					string tmpLastTime=((System.Object)tmpArray[1]).ToString();
					string tmpProbationDays=((System.Object)tmpArray[2]).ToString();
					EncryptionRegister.CreateRegedit(tmpSoftwareName,tmpStartTime,tmpLastTime,tmpProbationDays);

					//calculate time is right or not
					_probationDays=int.Parse(tmpProbationDays);
					if(_isDebug==true){
						Debug.Log("_probationDays:"+_probationDays);
					}
					flag=CheckProbation(tmpStartTime,tmpLastTime,_probationDays);

					if(_isDebug==true){
						Debug.Log("3 maybe.");
					}
				}else{
					string tmpStartTime=((System.Object)tmpArray[0]).ToString();
					string tmpLastTime=((System.Object)tmpArray[1]).ToString();
					string tmpProbationDays=((System.Object)tmpArray[2]).ToString();

					int tmpSeconds=0;
					// Only BeforeQuit sets this, so on Start zero extra seconds reach
					// EncryptionRegister.Flag.
					if(_isQuiting==true){
						DateTime endTime=DateTime.Now;
						TimeSpan span=(endTime).Subtract(_startDateTime);
						tmpSeconds=getSeconds(span);
					}

					_probationDays=int.Parse(tmpProbationDays);
					if(_isDebug==true){
						Debug.Log("_probationDays:"+_probationDays);
					}
					flag=CheckProbation(tmpStartTime,tmpLastTime,_probationDays)&&EncryptionRegister.Flag(tmpSoftwareName,System.DateTime.Now,_probationDays,tmpSeconds);

					if(_isDebug==true){
						Debug.Log("4 maybe.");
					}
				}

			}

			// Keeps the first-use time and day count and replaces only the last-use time.
			// CheckProbation compares the clock against this value on the next run.
			if(flag==true&&tmpArray!=null&&tmpArray.Length==3){
				DateTime nowTime=new System.DateTime();
				nowTime=DateTime.Now;
				
				String tmpTimeString=nowTime.ToString();
				
				string strWrite=tmpArray[0]+"\n"+tmpTimeString+"\n"+tmpArray[2];
				strWrite=NetCryptoHelper.EncryptAes(strWrite,EncryptionData.CompanyID);
				System.IO.File.WriteAllText(_directoryPath+"\\"+_filePath,strWrite);
			}

			return flag;
		}

		private void WriteInfo(string str1,string str2,string str3){
			DateTime nowTime=new System.DateTime();
			nowTime=DateTime.Now;
			String tmpTimeString=nowTime.ToString();
			// Empty registry values fall back to the current time, so the rebuilt record starts
			// now.
			if(str1==""){
				str1=tmpTimeString;
			}
			if(str2==""){
				str2=tmpTimeString;
			}
			string strWrite=str1+"\n"+str2+"\n"+str3;
			strWrite=NetCryptoHelper.EncryptAes(strWrite,EncryptionData.CompanyID);
			System.IO.File.WriteAllText(_directoryPath+"\\"+_filePath,strWrite);
		}



		private bool CheckProbation(string tmpStartTime,string tmpLastTime,int tmpProbationDays){
			DateTime startTime=DateTime.Parse(tmpStartTime,System.Globalization.CultureInfo.InvariantCulture);
			DateTime lastTime=DateTime.Parse(tmpLastTime,System.Globalization.CultureInfo.InvariantCulture);
			DateTime endTime=DateTime.Now;

			TimeSpan antiSpan=endTime.Subtract(lastTime);
			int antiSeconds=getSeconds(antiSpan);
			// A negative span means the clock is earlier than the last recorded use.
			if(antiSeconds<0){
				return false;
			}

			TimeSpan span=endTime.Subtract(startTime);

			// The limit is days times 3600 in getSeconds units; for example, 30 days gives 108000.
			// A start time in the future also fails.
			if(getSeconds(span)<=tmpProbationDays*3600&&getSeconds(span)>=0){
				return true;
			}else{
				return false;
			}
		}

		/// <summary>
		/// Adds Days times 3600, Minutes times 60 and Seconds. For example, 1 day, 3 minutes and 4
		/// seconds gives 3600+180+4=3784.
		/// </summary>
		public static int getSeconds(TimeSpan tmpSpan){
			int seconds=0;
			seconds+=tmpSpan.Days*3600;
			seconds+=tmpSpan.Minutes*60;
			seconds+=tmpSpan.Seconds;
			return seconds;
		}

		/// <summary>
		/// Runs the full check again with _isQuiting set, which also rewrites the last-use time
		/// when it passes.
		/// </summary>
		public void BeforeQuit(){
			_isQuiting=true;
			Check();
		}
	}
}
