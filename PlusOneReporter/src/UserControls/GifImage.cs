using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;

namespace PlusOneReporter.UserControls
{
    /// <summary>
    /// Image that plays an animated GIF by animating FrameIndex. Uri is a plain property and must
    /// be set before initialization, for example as a XAML attribute.
    /// </summary>
    public class GifImage : System.Windows.Controls.Image
    {
        private GifBitmapDecoder _gifDecoder;
        private Int32Animation _animation;
        private bool _isInitialized = false;
        private System.Uri _gifUri;


        public static readonly DependencyProperty FrameIndexProperty =
            DependencyProperty.Register("FrameIndex", typeof(int),
            typeof(GifImage), new UIPropertyMetadata(0, new PropertyChangedCallback(ChangingFrameIndex)));
        

        public int FrameIndex
        {
            get { return (int)GetValue(FrameIndexProperty); }
            set { SetValue(FrameIndexProperty, value); }
        }

        public Uri Uri
        {
            get { return _gifUri; }
            set { _gifUri = value; }
        }

        /// <summary>
        /// Each new index shows that decoded frame. The animation keeps the index within 0 to
        /// Frames.Count - 1.
        /// </summary>
        private static void ChangingFrameIndex(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            GifImage gifImg = o as GifImage;
            gifImg.Source = gifImg._gifDecoder.Frames[(int) e.NewValue];
            gifImg.InvalidateVisual();
        }

        /// <summary>
        /// GifDecoder을 생성하고 애니메이션 설정
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnInitialized(EventArgs e)
        {
            _gifDecoder = new GifBitmapDecoder(Uri, 
                BitmapCreateOptions.PreservePixelFormat, 
                BitmapCacheOption.Default);

            // Plays at a fixed 10 frames per second, ignoring the GIF's own frame delays. For
            // example, 25 frames give 2 s + 500 ms = 2.5 s.
            _animation = new Int32Animation(0, _gifDecoder.Frames.Count - 1,
                new Duration(new TimeSpan(0, 0, 0, _gifDecoder.Frames.Count / 10, (int)((_gifDecoder.Frames.Count / 10.0 - _gifDecoder.Frames.Count / 10) * 1000))));
            _animation.RepeatBehavior = RepeatBehavior.Forever;

            // The first frame shows before the animation starts.
            this.Source = _gifDecoder.Frames[0];
            base.OnInitialized(e);
        }

        /// <summary>
        /// Rendering시 처음 로딩되면서 실행되는 메서드
        /// </summary>
        /// <param name="dc">DrawingContext</param>
        protected override void OnRender(System.Windows.Media.DrawingContext dc)
        {
            base.OnRender(dc);
            // The animation starts on the first render and only once. Later renders skip this
            // because of the flag.
            if (_isInitialized == false)
            {
                BeginAnimation(FrameIndexProperty, _animation);
                _isInitialized = true;
            }
        }
    }
}
