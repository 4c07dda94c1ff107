/*
 * Lets the user pick one of twenty transition effects from a grid of animated thumbnails. The
 * constructor fills three parallel lists in the same order: image controls, effect names and
 * loaded thumbnail sets. Index i therefore means the same effect in all three. A per-frame
 * rendering handler cycles every thumbnail through its five pictures until the window closes. A
 * click or SetMargin moves the highlight rectangle and records the chosen name and index, which
 * the caller reads through getCurrentEffect and getCurrentEffectIndex.
 */
namespace GIFSlideshow
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// 特效选择窗口
    /// </summary>
    public partial class SelectEffect : ChildWindow
    {
        /// <summary>
        /// Holds one effect's thumbnail set: five bitmaps loaded from files numbered 1 to 5 and
        /// shown in that order.
        /// </summary>
        private class CurrentEffectImage
        {
            public string strFileName;
            public List<WriteableBitmap> effectthumbnailList = new List<WriteableBitmap>();     // 缩略图
        }
        private List<Image> ImageList = new List<Image>();          // 当前特效显示图标
        private List<string> strFileName = new List<string>();      // 文件名列表
        private string EffectName = "Split";                        // 特效名,默认为Split
        private int _iEffectIndex;                                  // 当前选中特效序号
        private ResourceBitmap resource = new ResourceBitmap();     // 资源加载类

        /// <summary>
        /// Starts at 10 so that the very first rendering callback already puts frame 0 on screen,
        /// instead of waiting ten callbacks.
        /// </summary>
        private int _iInterval = 10;                                // 延时
        private int _iCurrentEffectIndex;                                       // 当前载入的特效

        private List<CurrentEffectImage> CurrentEffectImageList = new List<CurrentEffectImage>();     // 当前特效列表

        /// <summary>
        /// 配置特效选择窗口
        /// </summary>
        public SelectEffect()
        {
            this.InitializeComponent();
            Title = (System.Windows.Application.Current as App).strbinding.strSelEffect;    // 窗口显示标题

            // 显示特效图形
            ImageList.Clear();
            ImageList.Add(this.image1);
            ImageList.Add(this.image2);
            ImageList.Add(this.image3);
            ImageList.Add(this.image4);
            ImageList.Add(this.image5);
            ImageList.Add(this.image6);
            ImageList.Add(this.image7);
            ImageList.Add(this.image8);
            ImageList.Add(this.image9);
            ImageList.Add(this.image10);
            ImageList.Add(this.image11);
            ImageList.Add(this.image12);
            ImageList.Add(this.image13);
            ImageList.Add(this.image14);
            ImageList.Add(this.image15);
            ImageList.Add(this.image16);
            ImageList.Add(this.image17);
            ImageList.Add(this.image18);
            ImageList.Add(this.image19);
            ImageList.Add(this.image20);

            // This order must match the image controls above and the getResource calls below,
            // because the same index is used in all three lists; for example, image5 shows
            // "Circle".
            strFileName.Clear();
            strFileName.Add("None");            // 无特效
            strFileName.Add("Star");            // 星形增长
            strFileName.Add("Rotate");          // 旋转增长
            strFileName.Add("Grow");            // 渐变增长
            strFileName.Add("Circle");          // 圆形增长
            strFileName.Add("Fade");            // 透明增长
            strFileName.Add("Shutter");         // 百叶窗切割

            strFileName.Add("Mesh");            // 网块增长
            strFileName.Add("Scanner");         // 扫描器效果
            strFileName.Add("Scanner2");        // 扫描器效果
            strFileName.Add("Split");           // 分裂效果
            strFileName.Add("Card");            // 翻转效果

            strFileName.Add("Strect");          // 伸缩效果
            strFileName.Add("Merger");          // 抛碎效果
            strFileName.Add("Magic");           // 魔术效果
            strFileName.Add("RowStrect");         // 伸缩效果2
            strFileName.Add("Alpha");           // 交错效果

            strFileName.Add("Open");            // 开关效果
            strFileName.Add("Skew");            // 切变放大效果
            strFileName.Add("Down");            // 下拉切换

            // Each call appends one entry to CurrentEffectImageList, so the call order sets the
            // index the rendering handler uses.
            getResource("None");                // 获取资源缩略图片
            getResource("Star");
            getResource("Rotate");
            getResource("Grow");   
            getResource("Circle");  
            getResource("Fade");       
            getResource("Shutter");     
            getResource("Mesh");    
            getResource("Scanner");     
            getResource("Scanner2");    
            getResource("Split");      
            getResource("Card");
            getResource("Strect");       
            getResource("Merger");    
            getResource("Magic");       
            getResource("RowStrect");      
            getResource("Alpha");
            getResource("Open");
            getResource("Skew");
            getResource("Down");
            // Rendering fires once for each frame the UI draws; unhooking it on Closed stops the
            // thumbnail animation and drops the static event's reference to this window.
            CompositionTarget.Rendering += CompositionTarget_Rendering;
            Closed += (sender, e) => CompositionTarget.Rendering -= CompositionTarget_Rendering;     // 关闭后停止切换缩略图
        }

        /// <summary>
        /// 根据频率，切换缩略图的内部帧
        /// 缩略图按照显示次数切换，最多切换5次，每个显示单元为10次
        /// </summary>
        void CompositionTarget_Rendering(object sender, System.EventArgs args)
        {
            // Each picture stays up for ten callbacks. The first call shows frame 0 and resets the
            // counter, the increment makes it 1, and it reaches 10 again ten calls later, when
            // frame 1 appears; a full loop of five pictures takes fifty callbacks.
            if (_iInterval >= 10)
            {
                // The fixed count of 20 requires ImageList and CurrentEffectImageList to hold at
                // least twenty entries each.
                for (int i = 0; i < 20; i++)
                {
                    ImageList[i].Source = CurrentEffectImageList[i].effectthumbnailList[_iCurrentEffectIndex];
                }
                _iCurrentEffectIndex++;

                if (_iCurrentEffectIndex >= 5)
                {
                    _iCurrentEffectIndex = 0;
                }

                _iInterval = 0;
            }

            _iInterval++;
        }

        /// <summary>
        /// 获取图片资源
        /// </summary>
        /// <param name="strFileName">文件名</param>
        private void getResource(string strFileName)
        {
            CurrentEffectImage currentEffectImage = new CurrentEffectImage();

            currentEffectImage.strFileName = strFileName;

            for (int i = 1; i < 6; i++)
            {
                // For "Star" this loads EffectImage/Star1.jpg through EffectImage/Star5.jpg.
                string strImg = "EffectImage/" + strFileName + i.ToString() + ".jpg";
                WriteableBitmap imageCurrentTmp = resource.getResourceBitmap(strImg);
                currentEffectImage.effectthumbnailList.Add(imageCurrentTmp);
            }

            CurrentEffectImageList.Add(currentEffectImage);
        }

        // 当用户单击“确定”按钮时执行。        
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        // 当用户单击“取消”按钮时执行。        
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// 获取当前选中效果
        /// </summary>
        public string getCurrentEffect()
        {
            return EffectName;
        }

        /// <summary>
        /// 获取当前选中效果序号
        /// </summary>
        public int getCurrentEffectIndex()
        {
            return _iEffectIndex;
        }

        /// <summary>
        /// MouseLeftButtonDown 事件处理
        /// </summary>
        /// <param name="sender">图片静态防止框.</param>
        /// <param name="e">数据.</param>
        private void MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            for (int i = 0; i < 20; i++)
            {
                if (ImageList[i] == (Image)sender)
                {                                          
                    // The highlight is placed by copying the clicked image's left and top margins,
                    // so it lines up only while the images are positioned by Margin in the same
                    // container as rectangle1.
                    double LEFT = ((Image)sender).Margin.Left;
                    double TOP = ((Image)sender).Margin.Top;
                    rectangle1.Margin = new Thickness(LEFT, TOP, 0, 0);
                    EffectName = strFileName[i];
                    _iEffectIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// 设置特效选择窗口对应位置
        /// </summary>
        public void SetMargin(string FileName)
        {
            // The name is stored even when it matches no entry; in that case the index and the
            // highlight keep their earlier values.
            EffectName = FileName;

            for (int _iCount = strFileName.Count, i = 0; i < _iCount; i++)
            {
                if (strFileName[i] == FileName)
                {
                    _iEffectIndex = i;
                    double LEFT = ImageList[i].Margin.Left;
                    double TOP = ImageList[i].Margin.Top;
                    rectangle1.Margin = new Thickness(LEFT, TOP, 0, 0);
                    break;
                }
            }
        }
    }

}
