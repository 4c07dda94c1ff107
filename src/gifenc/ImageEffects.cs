/*
 * Applies a sequence of chosen transitions to frames. BaseEffect passes frames through unchanged.
 * SampleEffect collects transition numbers through SetEffectIndex, so all of them must be added
 * before frames arrive. ProcessFrame then starts a new transition object from that list at the
 * first frame and at every sixth frame after it. It feeds each frame in with the previous output
 * as background, so each transition draws over where the last one ended.
 */
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Media;
using GIFSlideshow;

namespace gifenc
{
    public class BaseEffect
    {
        public virtual WriteableBitmap ProcessFrame(WriteableBitmap bmp)
        {
            return bmp;
        }

        /// <summary>
        /// Does nothing here; SampleEffect overrides it to queue a transition number.
        /// </summary>
        public virtual void  SetEffectIndex(int iIndex)
        {
           
        }
    }

    public class SampleEffect:BaseEffect
    {
        private int _angle = 0;
        /// <summary>
        /// Black on the first frame, then each returned frame, passed back in as the next
        /// background.
        /// </summary>
        private WriteableBitmap _wbBgImage;
        private WriteableBitmap _wbReturn;

        private StarTransition star = new StarTransition();
        private SplitTransition split = new SplitTransition();
        private RotateZoomTransition rotate = new RotateZoomTransition();
        private GrowTransition grow = new GrowTransition();
        private CircleTransition circle = new CircleTransition();
        private FadeTransition fade = new FadeTransition();
        private ShutterTransition shutter = new ShutterTransition();
        private MeshTransition mesh = new MeshTransition();
        private ScannerTransition scanner = new ScannerTransition();
        private Scanner2Transition scanner2 = new Scanner2Transition();

        /// <summary>
        /// Transition for the current group of six frames; null until ProcessFrame first picks one.
        /// </summary>
        private  Effects effects;

        /// <summary>
        /// A 1-based frame counter; frames 1, 7, 13 and so on start a new transition.
        /// </summary>
        private int iFrameTime = 1;
        private int EffectIndex;
        /// <summary>
        /// Next position to read in EffectIndexList; it advances once per six frames.
        /// </summary>
        private int EffectListIndex;
        private bool _bIsOnlyOneEffect =false;
        private bool _bIsSplitEffect=false;

        /// <summary>
        /// Transition numbers in play order, one per six frames.
        /// </summary>
        private List<int> EffectIndexList = new List<int>();
        private List<object> ObjectList = new List<object>();
   


        /// <summary>
        /// Appends, so transitions play in the order they were added and a repeated number plays
        /// again.
        /// </summary>
        public override void SetEffectIndex(int iIndex)
        {
            EffectIndexList.Add(iIndex);
        }


        private void AddStarTransition()
        {
            effects = new StarTransition();
        }

        private void AddSplitTransition()
        {
            // True only when the list holds exactly one transition; ProcessFrame sets it back to
            // false before each pick.
            if (EffectIndexList.Count == 1)
            {
                _bIsOnlyOneEffect = true;
            }
            effects = new SplitTransition();
            _bIsSplitEffect = true;
        }

        private void AddRotateZoomTransition()
        {
            effects = new RotateZoomTransition();

        }

        private void AddGrowTransition()
        {
            effects = new GrowTransition();
        }


        private void AddCircleTransition()
        {
            effects = new CircleTransition();
        }

        private void AddFadeTransition()
        {
            effects = new FadeTransition();
        }

        private void AddShutterTransition()
        {
            effects = new ShutterTransition();
        }

        private void AddMeshTransition()
        {
            effects = new MeshTransition();
        }

        private void AddScannerTransition()
        {
            effects = new ScannerTransition();
        }
        private void AddScanner2Transition()
        {
            effects = new Scanner2Transition();
        }
 

        private void AddNoneTransition()
        {
            effects = new NoneTransition();
        }

        private void AddCardTransition()
        {
            effects = new CardTransition();
        }
        private void AddStrectTransition()
        {
            effects = new StrectTransition();
        }
        private void AddMergerTransition()
        {
            effects = new MergerTransition();
        }
        private void AddMagicTransition()
        {
            effects = new MagicTransition();
        }
        private void AddRowGrowTransition()
        {
            effects = new RowGrowTransition();
        }
        private void AddScannerAlphaTransition()
        {
            effects = new ScannerAlphaTransition();
        }
        private void AddCircleFadeTransition()
        {
            effects = new CircleFadeTransition();
        }
        private void AddSkewRotateTransition()
        {
            effects = new SkewRotateTransition();
        }
        private void AddDownTransition()
        {
            effects = new DownTransition();
        }

        public override WriteableBitmap ProcessFrame(WriteableBitmap bmp)
        {


            if (_wbBgImage == null)
            {
                // First frame only: a black rectangle the size of the frame is rendered to serve
                // as the starting background.
                Rectangle rect = new Rectangle();
                rect.Width = bmp.PixelWidth;
                rect.Height = bmp.PixelHeight;
                rect.Fill = new SolidColorBrush(Colors.Black);
                _wbBgImage = new WriteableBitmap(bmp.PixelWidth, bmp.PixelHeight);
                _wbBgImage.Render(rect, null);
                _wbBgImage.Invalidate();
            }

        
           




              // Trace: iFrameTime 1 gives 0 % 6 = 0, a pick; 2 to 6 give 1 to 5, no pick; 7 gives
              // 6 % 6 = 0, the next pick. Each transition therefore gets six frames in a row,
              // matching the six steps that the RotateZoom, Scanner and SkewRotate transitions
              // take.
              if ((iFrameTime-1) % 6 == 0)
              {

                  _bIsOnlyOneEffect = false;
                  // The list needs an entry for every group of six frames; reading past its end
                  // throws ArgumentOutOfRangeException.
                  EffectIndex = EffectIndexList[EffectListIndex];
                  EffectListIndex++;

                    // Numbers 0 to 19 each map to one transition, created fresh so its per-call
                    // counters start over. Any other number leaves effects as it was, which is
                    // null on the first pick.
                    if (EffectIndex == 0)
                  {
                      AddNoneTransition();
                  }
                  else if (EffectIndex == 1)
                  {
                      AddStarTransition();
                  }
                  else if (EffectIndex == 2)
                  {
                      AddRotateZoomTransition();
                  }
                  else if (EffectIndex == 3)
                  {
                      AddGrowTransition();
                  }
                  else if (EffectIndex == 4)
                  {
                      AddCircleTransition();
                  }
                  else if (EffectIndex == 5)
                  {
                      AddFadeTransition();
                  }
                  else if (EffectIndex == 6)
                  {
                      AddShutterTransition();
                  }
                  else if (EffectIndex == 7)
                  {
                      AddMeshTransition();
                  }
                  else if (EffectIndex == 8)
                  {
                      AddScannerTransition();
                  }
                  else if (EffectIndex == 9)
                  {
                      AddScanner2Transition();
                  }

                  else if (EffectIndex == 10)
                  {
                      AddSplitTransition();
                  }

                  else if (EffectIndex == 11)
                  {
                      AddCardTransition();
                  }

                  else if (EffectIndex == 12)
                  {
                      AddStrectTransition();
                  }

                  else if (EffectIndex == 13)
                  {
                      AddMergerTransition();
                  }

                  else if (EffectIndex == 14)
                  {
                      AddMagicTransition();
                  }

                  else if (EffectIndex == 15)
                  {
                      AddRowGrowTransition();
                  }
                  else if (EffectIndex == 16)
                  {
                      AddScannerAlphaTransition();
                  }
                  else if (EffectIndex == 17)
                  {
                      AddCircleFadeTransition();
                  }
                  else if (EffectIndex == 18)
                  {
                      AddSkewRotateTransition();
                  }
                  else if (EffectIndex == 19)
                  {
                      AddDownTransition();
                  }

              }

            // The result replaces the background, so the next frame, and the next transition,
            // start from this output rather than from black.
            _wbBgImage = effects.getCurrentBitmap(_wbBgImage, bmp); 


            iFrameTime++;
            return  _wbBgImage;
        }
    }
}
