using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using Android.Graphics.Drawables;

namespace MonoDroid.UrlImageStore
{
	/// <summary>
	/// Images by key, downloaded from their url once: memory holds the most recently used, disk
	/// keeps one file per key under Personal/Caches/Pictures/cacheName.
	/// </summary>
	public class UrlImageStore<TKey>
	{
		public delegate Drawable ProcessImageDelegate(Drawable img, TKey id);

		private int capacity;
		private int maxThreads;
		private int threads;
		private string cachePath;
		private Drawable defaultImage;
		private ProcessImageDelegate process;
		private Dictionary<TKey, Drawable> images = new Dictionary<TKey, Drawable>();
		private IndexedLinkedList<TKey> usage = new IndexedLinkedList<TKey>();
		private Queue<UrlImageStoreRequest<TKey>> requests = new Queue<UrlImageStoreRequest<TKey>>();
		private HashSet<TKey> pending = new HashSet<TKey>();
		private object locker = new object();

		public UrlImageStore(int capacity, string cacheName, Drawable defaultImage, ProcessImageDelegate process, int maxThreads)
		{
			this.capacity = capacity;
			this.defaultImage = defaultImage;
			this.process = process;
			this.maxThreads = maxThreads;
			cachePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Caches/Pictures/", cacheName);
			Directory.CreateDirectory(cachePath);
		}

		/// <summary>
		/// The image from memory or disk, else null.
		/// </summary>
		public Drawable GetImage(TKey id)
		{
			lock (locker)
			{
				Drawable img;
				if (images.TryGetValue(id, out img))
				{
					usage.Remove(id);
					usage.Add(id);
					return img;
				}
			}
			return Keep(id, Drawable.CreateFromPath(FileFor(id)));
		}

		/// <summary>
		/// The image when it is at hand; else the default image at once, and the download goes on
		/// in the background and ends in notify.UrlImageUpdated(id).
		/// </summary>
		public Drawable RequestImage(TKey id, string url, IUrlImageUpdated<TKey> notify)
		{
			Drawable img = GetImage(id);
			if (img != null)
			{
				return img;
			}
			lock (locker)
			{
				if (pending.Add(id))
				{
					requests.Enqueue(new UrlImageStoreRequest<TKey> { Id = id, Url = url, Notify = notify });
					if (threads < maxThreads)
					{
						threads++;
						new Thread(Work) { IsBackground = true }.Start();
					}
				}
			}
			return defaultImage;
		}

		/// <summary>
		/// The image, downloaded on this thread when it is not at hand; the default when that fails.
		/// </summary>
		public Drawable RequestImageNoThreading(TKey id, string url, IUrlImageUpdated<TKey> notify)
		{
			return GetImage(id) ?? Download(id, url) ?? defaultImage;
		}

		public void DeleteCachedFiles()
		{
			foreach (string file in Directory.GetFiles(cachePath))
			{
				File.Delete(file);
			}
		}

		private void Work()
		{
			while (true)
			{
				UrlImageStoreRequest<TKey> request;
				lock (locker)
				{
					if (requests.Count == 0)
					{
						threads--;
						return;
					}
					request = requests.Dequeue();
				}
				Drawable img = Download(request.Id, request.Url);
				lock (locker)
				{
					pending.Remove(request.Id);
				}
				if (img != null && request.Notify != null)
				{
					request.Notify.UrlImageUpdated(request.Id);
				}
			}
		}

		private Drawable Download(TKey id, string url)
		{
			string file = FileFor(id);
			try
			{
				using (var client = new WebClient())
				{
					client.DownloadFile(url, file + ".part");
				}
				File.Move(file + ".part", file, true);
			}
			catch (Exception e)
			{
				Console.WriteLine("Image download error: " + url + ": " + e.Message);
				if (File.Exists(file + ".part"))
				{
					File.Delete(file + ".part");
				}
				return null;
			}
			return Keep(id, Drawable.CreateFromPath(file));
		}

		/// <summary>
		/// Processes the image and keeps it in memory, dropping the least recently used past capacity.
		/// </summary>
		private Drawable Keep(TKey id, Drawable img)
		{
			if (img == null)
			{
				return null;
			}
			img = process(img, id);
			lock (locker)
			{
				images[id] = img;
				usage.Remove(id);
				usage.Add(id);
				while (usage.Count > capacity)
				{
					images.Remove(usage.First);
					usage.RemoveFirst();
				}
			}
			return img;
		}

		private string FileFor(TKey id)
		{
			return Path.Combine(cachePath, id.ToString());
		}
	}
}
