/*
 * Loads photos as 400 x 300 bitmaps, takes a transition from a dialog, builds a looping GIF in
 * memory and writes it to a file once a login has succeeded. The handlers share fields:
 * btnAddPhoto_Click fills _photoList, selectEffect_Closed sets the effect, btnGenerate_Click turns
 * list and index into _gifData, and login_MessageBoxChange sets _bIsLogin. btnSave_Click opens the
 * login dialog and stops when there is no login, and calls btnGenerate_Click itself when there is
 * no GIF yet.
 */
namespace GIFSlideshow
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using gifenc;
    using SixLabors.ImageSharp.PixelFormats;

    /// <summary>
    /// Main screen: photos in, transition chosen, animated GIF out
    /// </summary>
    public partial class MainPage : UserControl
    {
        private List<SourceImage> _photoList = new List<SourceImage>();     // photos, in the order added
        private string _strEffectName = "Split";                            // chosen transition
        /// <summary>
        /// Keep this in step with _strEffectName: the dialog is handed the name, but Generate uses
        /// only the index, so changing one default without the other makes them disagree.
        /// </summary>
        private int _iEffectIndex = 10;                                     // its index in SelectEffect's list
        private SelectEffect _selectEffect;                                 // open effect dialog
        private Login _login;                                               // last login dialog
        private bool _bIsLogin;                                             // a login has succeeded
        /// <summary>
        /// Adding photos or choosing another effect does not reset it, so Save writes the GIF of
        /// the last Generate.
        /// </summary>
        private byte[] _gifData;                                           // the GIF that Generate made

        public MainPage()
        {
            this.InitializeComponent();
            GIFSlideshow.Resources.Strings strbinding = (System.Windows.Application.Current as App).strbinding;
            btnAddPhoto.Content = strbinding.strAddPhoto;
            btnSelEffect.Content = strbinding.strSelEffect;
            btnGenerate.Content = strbinding.strGenerate;
            btnSave.Content = strbinding.strSave;
            btnLogin.Content = strbinding.strLogin;
        }

        /// <summary>
        /// Adds the chosen photos, each drawn at 400 x 300
        /// </summary>
        private void btnAddPhoto_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Multiselect = true;
            dialog.Filter = "Photos (*.jpg;*.png)|*.jpg;*.png";
            if (dialog.ShowDialog() != true)
            {
                return;
            }

            foreach (FileInfo file in dialog.Files)
            {
                SourceImage photo = new SourceImage();
                photo.Filename = file.Name;
                photo.Src = file.OpenRead();

                BitmapImage bitmap = new BitmapImage();
                bitmap.SetSource(photo.Src);
                Image image = new Image();
                image.Source = bitmap;
                image.Width = 400;
                image.Height = 300;
                image.Stretch = Stretch.Fill;
                // Rendering the Image into a 400 x 300 WriteableBitmap gives every photo the GIF's
                // size; Stretch.Fill ignores aspect ratio, so an 800 x 600 photo is halved evenly
                // while a 600 x 600 one is squeezed to 400 wide and 300 high.
                photo.Wb = new WriteableBitmap(400, 300);
                photo.Wb.Render(image, null);
                photo.Wb.Invalidate();
                _photoList.Add(photo);
            }

            if (_photoList.Count > 0)
            {
                imagePreview.Source = _photoList[0].Wb;
            }
        }

        private void btnSelEffect_Click(object sender, RoutedEventArgs e)
        {
            // A new dialog is made on each click; the Closed handler reads _selectEffect, which is
            // the dialog that has just closed.
            _selectEffect = new SelectEffect();
            _selectEffect.SetMargin(_strEffectName);
            _selectEffect.Closed += selectEffect_Closed;
            _selectEffect.Show();
        }

        private void selectEffect_Closed(object sender, EventArgs e)
        {
            // Any result but true, such as a cancel, keeps the earlier effect.
            if (_selectEffect.DialogResult == true)
            {
                _strEffectName = _selectEffect.getCurrentEffect();
                _iEffectIndex = _selectEffect.getCurrentEffectIndex();
            }
        }

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            App app = System.Windows.Application.Current as App;
            if (_photoList.Count == 0)
            {
                MessageBox.Show(app.strbinding.strPhotoNotSel);
                return;
            }

            BaseEffect effect = new SampleEffect();
            foreach (SourceImage photo in _photoList)
            {
                effect.SetEffectIndex(_iEffectIndex);
            }

            using (SixLabors.ImageSharp.Image<Bgra32> gif = new SixLabors.ImageSharp.Image<Bgra32>(400, 300))
            {
                foreach (SourceImage photo in _photoList)
                {
                    // Six frames per photo at 20 hundredths of a second each give 1.2 s per photo;
                    // three photos make 18 frames and a loop of 3.6 s.
                    for (int i = 0; i < 6; i++)
                    {
                        WriteableBitmap frame = effect.ProcessFrame(photo.Wb);
                        // Pixels holds ARGB ints; on a little-endian machine each int lies in
                        // memory as the bytes B, G, R, A, the order Bgra32 reads, so
                        // MemoryMarshal.AsBytes hands them over with no conversion.
                        using (SixLabors.ImageSharp.Image<Bgra32> image = SixLabors.ImageSharp.Image.LoadPixelData<Bgra32>(MemoryMarshal.AsBytes(frame.Pixels.AsSpan()), frame.PixelWidth, frame.PixelHeight))
                        {
                            // AddFrame adds a copy of the frame, so disposing image when the using
                            // block ends leaves the GIF's frame intact.
                            SixLabors.ImageSharp.MetadataExtensions.GetGifMetadata(gif.Frames.AddFrame(image.Frames.RootFrame).Metadata).FrameDelay = 20;    // 1/100 s
                        }
                        // The handler runs to its end before the page redraws, so only the last
                        // frame is seen in the preview.
                        imagePreview.Source = frame;
                    }
                }
                gif.Frames.RemoveFrame(0);      // the blank frame the image began with
                SixLabors.ImageSharp.MetadataExtensions.GetGifMetadata(gif.Metadata).RepeatCount = 0;     // loops for ever

                using (MemoryStream stream = new MemoryStream())
                {
                    SixLabors.ImageSharp.ImageExtensions.SaveAsGif(gif, stream);
                    _gifData = stream.ToArray();
                }
            }
            MessageBox.Show(app.strbinding.strFinished);
        }

        /// <summary>
        /// Writes the GIF once a login has succeeded; before that asks for one
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (!_bIsLogin)
            {
                MessageBox.Show((System.Windows.Application.Current as App).strbinding.strNeedLogin);
                // Save returns once the login dialog is open; the user has to press Save again
                // after logging in.
                btnLogin_Click(sender, e);
                return;
            }

            if (_gifData == null)
            {
                // Generate leaves _gifData null when no photo was added (it shows a message
                // instead), which the second check catches.
                btnGenerate_Click(sender, e);
                if (_gifData == null)
                {
                    return;
                }
            }

            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "GIF (*.gif)|*.gif";
            dialog.DefaultExt = "gif";
            if (dialog.ShowDialog() == true)
            {
                using (Stream stream = dialog.OpenFile())
                {
                    stream.Write(_gifData, 0, _gifData.Length);
                }
            }
        }

        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            _login = new Login();
            _login.MessageBoxChange += login_MessageBoxChange;
            _login.Show();
        }

        /// <summary>
        /// Login answered: shows its message and keeps whether it succeeded
        /// </summary>
        private void login_MessageBoxChange(object sender, EventArgs e)
        {
            // This is read every time the login dialog answers, so a later failed attempt sets
            // _bIsLogin back to false.
            _bIsLogin = !_login._bIsNeedResetLogin;
            MessageBox.Show((System.Windows.Application.Current as App)._AppMessageContent);
        }
    }
}
