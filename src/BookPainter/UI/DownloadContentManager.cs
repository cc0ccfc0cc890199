/*
 * Downloads every configured theme archive not yet recorded as downloaded, saves each one as a zip
 * under the persistent data path, then unzips them on a thread-pool thread. DownloadContent queues
 * the themes and subscribes to the download manager. Each completion or fault removes one theme
 * from the queue, and when the queue empties the unzip work starts and a scheduled update polls
 * for it. Once the worker sets its flag, the scheduled update records each theme in the app model,
 * saves the model and stops polling.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Linq;
using SyroLio.Core;
using BookPainter.States;
using SyroLio.UI;

namespace BookPainter.UI
{
	public class DownloadContentManager :MonoSingleton<DownloadContentManager>
	{
		bool _isLoading;
		string _persistantDataPath;
		List<string> _downloadQueue = new List<string>();
		Dictionary<string,string> _retreiveQueue = new Dictionary<string,string>();
		bool _retreivingCompleted;
		bool _downloadSucceed = true;

		public event Action DownloadingFault;

		public bool IsLoading {
			get{return _isLoading;}
		}

		public bool DownloadSucceed {
			get{return _downloadSucceed;}
		}

		protected override void Init()
		{
			base.Init();
			DownloadManager.Instance.RegisterType<ThemeContent, DownloadContentCommand>();
			// Cached here because Retreive runs on a worker thread, and Unity's Application
			// properties are meant to be read on the main thread.
			_persistantDataPath = UnityEngine.Application.persistentDataPath;
		}

		public void DownloadContent()
		{
			if(_isLoading)
				return;
			
			// Removing before adding keeps exactly one subscription of each handler across
			// repeated calls.
			DownloadManager.Complete -= OnFileDownloaded;
			DownloadManager.Fault -= OnDownloadFault;
			DownloadManager.Complete += OnFileDownloaded;
			DownloadManager.Fault += OnDownloadFault;
			_isLoading=true;
			_downloadSucceed=true;
			foreach(var item in AppConfig.ThemesUrl)
			{
				if(AppModel.Instance.DownloadedThemes.Any(x=>x.Equals(item.Key)))
					continue;
				_downloadQueue.Add(item.Key);
				DownloadManager.Instance.Download(new ThemeContent(item.Key));

			}
		}

		protected override void OnReleaseResources ()
		{
			DownloadManager.Complete -= OnFileDownloaded;
			DownloadManager.Fault -= OnDownloadFault;
		}

		void OnDownloadFault(SyroLio.Core.DynamicFile archive)
		{
			// A failed theme leaves the queue without being saved; if it was the last one,
			// whatever did succeed is still unzipped and recorded.
			ActionUtils.SafeInvoke(DownloadingFault);
			_downloadSucceed = false;
			_downloadQueue.Remove((archive as ThemeContent).ThemeName);
			if(_downloadQueue.Count==0)
			{
				_isLoading=false;
				ThreadPool.QueueUserWorkItem(Retreive, _retreiveQueue);
				ScheduleUpdate(1f, true);
			}
		}

		void OnFileDownloaded(SyroLio.Core.DynamicFile archive)
		{
			_downloadQueue.Remove((archive as ThemeContent).ThemeName);
			// Maps the saved zip path to the extraction folder; Retreive unzips each key into
			// _persistantDataPath.
			_retreiveQueue.Add(SaveFile(archive as ThemeContent), _persistantDataPath);
			if(_downloadQueue.Count==0)
			{
				_isLoading=false;
				DownloadManager.Complete -= OnFileDownloaded;
				ThreadPool.QueueUserWorkItem(Retreive, _retreiveQueue);
				ScheduleUpdate(1f, true);
			}
			
		}

		protected override void OnScheduledUpdate()
		{
			base.OnScheduledUpdate();
			if(_retreivingCompleted)
			{
				_retreivingCompleted=false;
				foreach(var item in _retreiveQueue.Keys)
				{
					// The theme name comes back from the zip file name: a key ending in forest.zip
					// records "forest".
					AppModel.Instance.AddDownloadedScene(Path.GetFileNameWithoutExtension(item)); 
				}
				AppModel.Instance.Save();
				UnscheduleUpdate();					
			}
		}

		void Retreive(object retreiveQueue)
		{
			foreach(var item in (retreiveQueue as Dictionary<string,string>))
			{
				ZipUtils.UnzipFile(item.Key, _persistantDataPath);
			}
			// Set on the worker thread and read by OnScheduledUpdate on the main thread.
			_retreivingCompleted=true;
		}

		string SaveFile(ThemeContent archive)
		{
			string finalPath = Path.Combine(UnityEngine.Application.persistentDataPath, archive.ThemeName+".zip");
                   
			using (FileStream fs = File.Create(finalPath))
			{
				fs.Write(archive.Bytes, 0, archive.Bytes.Length);
			}
			return finalPath;
			
		}
		
	}
}
