using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using BraraVel;
using SlideProducerLib;
using SlideShowUtils;

namespace SlideProducerHost
{
  /// <summary>
  /// Does the host's part and no more: hands in a picture loader and drives SlideProducerAccess
  /// through ISlideProducerAccess.
  ///   play FILE                 the show in the player window (Esc closes it)
  ///   frames FILE DIR [SECONDS] one PNG every SECONDS (default 1) of the show into DIR
  /// </summary>
  public static class Program
  {
    [STAThread]
    public static int Main(string[] Args)
    {
      if (Args.Length < 2 || (Args[0] != "play" && (Args[0] != "frames" || Args.Length < 3)))
      {
        Console.Error.WriteLine("usage: play FILE | frames FILE DIR [SECONDS]");
        return 2;
      }
      string ProjectFilePath = Path.GetFullPath(Args[1]);
      string ProjectText = File.ReadAllText(ProjectFilePath);
      string OutputDir = (Args[0] == "frames") ? Path.GetFullPath(Args[2]) : null;
      // The show's relative paths are relative to its own folder.
      Directory.SetCurrentDirectory(Path.GetDirectoryName(ProjectFilePath));

      ISlideProducerAccess Access = new SlideProducerAccess();
      IImageLoader Loader = new ImageLoader();
      if (Args[0] == "play")
      {
        Access.ShowPlayer(0, Loader, 1024, 768, 96, ProjectText);
        return 0;
      }

      Directory.CreateDirectory(OutputDir);
      TimeSpan Step = TimeSpan.FromSeconds((Args.Length > 3) ? double.Parse(Args[3]) : 1.0);
      // The show lasts as long as its slides, 5 s each where the file says nothing.
      TimeSpan Duration = TimeSpan.FromTicks(XDocument.Parse(ProjectText).Descendants("SlideProperties")
        .Sum(Element => long.Parse((string)Element.Attribute("DurationTicks") ?? "50000000")));

      const int Width = 640, Height = 480, Stride = Width * 4;
      byte[] Buffer = new byte[Stride * Height];
      GCHandle Handle = GCHandle.Alloc(Buffer, GCHandleType.Pinned);
      Access.Init(0, Loader, null, 1024, 768, Width, Height, FrameFillMode.FitToFrame, 0xFF000000, 0, 96, ProjectText);
      for (TimeSpan Position = TimeSpan.Zero; Position <= Duration; Position += Step)
      {
        Access.SetCurrentPositionTicks(Position.Ticks);
        Access.CopyFrameToBuffer(Handle.AddrOfPinnedObject(), Buffer.Length, Stride);
        BitmapSource Frame = BitmapSource.Create(Width, Height, 96, 96, PixelFormats.Pbgra32, null, Buffer, Stride);
        string FileName = string.Format("{0:000.000}s-slide{1}.png", Position.TotalSeconds, Access.GetCurrentSlideIndex());
        using (FileStream Stream = File.Create(Path.Combine(OutputDir, FileName)))
        {
          PngBitmapEncoder Encoder = new PngBitmapEncoder();
          Encoder.Frames.Add(BitmapFrame.Create(Frame));
          Encoder.Save(Stream);
        }
        Console.WriteLine(FileName);
      }
      Access.Done();
      Handle.Free();
      return 0;
    }
  }

  /// <summary>
  /// The host's loader: decodes a picture file to Pbgra32.
  /// </summary>
  public class ImageLoader : IImageLoader
  {
    public IImageBuffer LoadImage(string ImageFilePath, out string ErrorMessage)
    {
      try
      {
        BitmapSource Source = new FormatConvertedBitmap(
          BitmapFrame.Create(new Uri(ImageFilePath), BitmapCreateOptions.None, BitmapCacheOption.OnLoad),
          PixelFormats.Pbgra32, null, 0);
        ErrorMessage = "";
        return new ImageBuffer(Source);
      }
      catch (Exception E)
      {
        ErrorMessage = E.Message;
        return null;
      }
    }
  }

  /// <summary>
  /// The decoded pixels, pinned while the buffer lives.
  /// </summary>
  public class ImageBuffer : IImageBuffer
  {
    private GCHandle Handle;
    private BitmapData BitmapData;

    public ImageBuffer(BitmapSource Source)
    {
      int Stride = Source.PixelWidth * 4;
      byte[] Pixels = new byte[Stride * Source.PixelHeight];
      Source.CopyPixels(Pixels, Stride, 0);
      Handle = GCHandle.Alloc(Pixels, GCHandleType.Pinned);
      BitmapData = new BitmapData()
      {
        Width = Source.PixelWidth, Height = Source.PixelHeight, Stride = Stride, Bits = Handle.AddrOfPinnedObject()
      };
    }

    ~ImageBuffer()
    {
      Handle.Free();
    }

    public BitmapData GetBitmapData()
    {
      return BitmapData;
    }
  }
}
