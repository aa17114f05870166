using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace X_Boost
{
    /// <summary>
    /// Plays a GIF's frames one by one in a Canvas.
    /// </summary>
    public class CGIFParse
    {
        private readonly List<BitmapFrame> frames = new List<BitmapFrame>();
        private readonly List<TimeSpan> delays = new List<TimeSpan>();
        private readonly DispatcherTimer timer = new DispatcherTimer();
        private readonly Image image = new Image();
        private int iFrame;
        private bool bRepeat;

        public CGIFParse()
        {
            timer.Tick += Timer_Tick;
        }

        /// <summary>
        /// Loads the GIF at sUri (a pack URI of a built-in resource) and shows its first frame in
        /// cvTarget. bAutoStart plays it at once, else it waits for Start(); bRepeat starts it over
        /// after the last frame, else it stops there.
        /// </summary>
        public void SetGIFAnimation(string sUri, Canvas cvTarget, bool bAutoStart, bool bRepeat)
        {
            GifBitmapDecoder decoder = new GifBitmapDecoder(Application.GetResourceStream(new Uri(sUri)).Stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
            foreach (BitmapFrame frame in decoder.Frames)
            {
                frames.Add(frame);
                // The GIF's delay is in hundredths of a second; a missing or zero one plays at 10 frames a second.
                object delay = ((BitmapMetadata)frame.Metadata).GetQuery("/grctlext/Delay");
                delays.Add(TimeSpan.FromMilliseconds(delay is ushort && (ushort)delay > 0 ? (ushort)delay * 10 : 100));
            }
            this.bRepeat = bRepeat;
            iFrame = 0;
            image.Source = frames[0];
            image.Width = cvTarget.Width;
            image.Height = cvTarget.Height;
            cvTarget.Children.Add(image);
            if (bAutoStart)
            {
                Start();
            }
        }

        public void Start()
        {
            timer.Interval = delays[iFrame];
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            if (iFrame + 1 == frames.Count && !bRepeat)
            {
                Stop();
                return;
            }
            iFrame = (iFrame + 1) % frames.Count;
            image.Source = frames[iFrame];
            timer.Interval = delays[iFrame];
        }
    }
}
