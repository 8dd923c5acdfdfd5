/*
 * Caches up to five decoded images and decodes at most one more in the background at a time.
 * PrefetchImage skips a path that is already cached or is the current task's path, cancels the
 * previous task's token, and starts a new task that decodes the image and adds it to the cache.
 * GetImage first waits for that task when it holds the requested path, then reads the cache or
 * decodes synchronously. Every access to the cache, from either thread, locks on the dictionary
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;

namespace BraraVel
{
  public class ImagePrefetcher
  {
    /// <summary>
    /// Cache capacity: AddToDictionary evicts one entry before adding once Count reaches this
    /// value.
    /// </summary>
    private const int ImageCount = 5;

    private IImageLoader ImageLoader;
    private OrderedDictionary<string, ImageData> ImageDataDictionary;

    /// <summary>
    /// Holds the most recently started prefetch. It keeps its path after finishing, so IsLoading
    /// stays true for that path until the next PrefetchImage replaces the task.
    /// </summary>
    private LoadingTask Task;

    public ImagePrefetcher(IImageLoader AImageLoader)
    {
      ImageLoader = AImageLoader;
      ImageDataDictionary = new OrderedDictionary<string, ImageData>(ImageCount);
    }

    public void PrefetchImage(string ImageFilePath)
    {
      lock (ImageDataDictionary)
      {
        if (ImageDataDictionary.ContainsKey(ImageFilePath))
          return;
      }
      if (Task != null && Task.IsLoading(ImageFilePath))
        return;
      // Cancelling only stops a task that has not started running yet. The load delegate does not
      // check the token, so a decode that is already running finishes and still caches its image.
      if (Task != null)
        Task.Cancel();
      Task = RunNewLoadingTask(ImageFilePath, ImageLoader);
    }

    /// <summary>
    /// A path that the prefetch task is loading is waited for. On a cache miss the image is loaded
    /// synchronously on the caller's thread and then cached.
    /// </summary>
    public ImageData GetImage(string ImageFilePath)
    {
      ImageData ImageData;
      if (Task != null && Task.IsLoading(ImageFilePath))
        Task.Wait();
      // The lock is held while decoding on a miss, so a background AddToDictionary waits until
      // this load is cached. The nested lock in AddToDictionary is re-entered on the same thread.
      lock (ImageDataDictionary)
      {
        if (ImageDataDictionary.ContainsKey(ImageFilePath))
          ImageData = ImageDataDictionary[ImageFilePath];
        else
        {
          ImageData = LoadImage(ImageFilePath, ImageLoader);
          AddToDictionary(ImageFilePath, ImageData);
        }
      }
      return ImageData;
    }

    private class LoadingTask : Task
    {
      private string ImageFilePath;
      private CancellationTokenSource CancellationTokenSource;

      public LoadingTask(string AImageFilePath, Action AAction, 
        CancellationTokenSource ACancellationTokenSource) : 
        base(AAction, ACancellationTokenSource.Token)
      {
        ImageFilePath = AImageFilePath;
        CancellationTokenSource = ACancellationTokenSource;
      }
        

      public bool IsLoading(string AImageFilePath)
      {
        bool IgnoreCase = true;
        return string.Compare(ImageFilePath, AImageFilePath, IgnoreCase) == 0;
      }

      public void Cancel()
      {
        CancellationTokenSource.Cancel();
      }
    }

    private static ImageData LoadImage(string ImageFilePath, IImageLoader ImageLoader)
    {
      string ErrorMessage;
      IImageBuffer ImageBuffer = ImageLoader.LoadImage(ImageFilePath, out ErrorMessage);
      BitmapSource BitmapSource = null;
      if (string.IsNullOrEmpty(ErrorMessage))
      {
        BitmapData BitmapData = ImageBuffer.GetBitmapData();
        // The source buffer length is Height times Stride bytes; for example, 100 rows with a
        // 400-byte stride give 40000.
        BitmapSource = BitmapSource.Create(BitmapData.Width, BitmapData.Height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32,
          null, BitmapData.Bits, BitmapData.Height * BitmapData.Stride, BitmapData.Stride);
        // Freezing lets a bitmap built on the prefetch task's thread be used from other threads.
        BitmapSource.Freeze();
      }
      return new ImageData() { BitmapSource = BitmapSource, ErrorMessage = ErrorMessage };
    }

    /// <summary>
    /// A full cache drops its oldest image first.
    /// </summary>
    private void AddToDictionary(string ImageFilePath, ImageData ImageData)
    {
      lock (ImageDataDictionary)
      {
        if (ImageDataDictionary.Count >= ImageCount)
        {
          string FirstKey = ImageDataDictionary.First().Key;
          ImageDataDictionary.Remove(FirstKey);
        }
        ImageDataDictionary.Add(ImageFilePath, ImageData);
      }
    }

    private LoadingTask RunNewLoadingTask(string ImageFilePath, IImageLoader ImageLoader)
    {
      CancellationTokenSource CancellationTokenSource = new CancellationTokenSource();
      LoadingTask LoadingTask = new LoadingTask(ImageFilePath,
      () =>
      {
        ImageData ImageData = LoadImage(ImageFilePath, ImageLoader);
        AddToDictionary(ImageFilePath, ImageData);
      }, CancellationTokenSource);
      LoadingTask.Start();
      return LoadingTask;
    }
  }
}
