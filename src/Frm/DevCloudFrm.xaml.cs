/*
 * Shows a QR code image in a WPF window and sends the window's device serial to the cloud through
 * the owning main window. QRCodeCreator encodes text with ZXing into a System.Drawing bitmap. It
 * then converts that bitmap with BitmapToImageSource into a frozen WPF image and displays it.
 * QRCodeCreatorToLabelPrint builds the same kind of bitmap but writes it to a file instead. The sn
 * field must be set before the upload button is clicked.
 */
using System;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace MiniDtu_Pro.Frm
{
    /// <summary>
    /// DevCloudFrm.xaml 的交互逻辑
    /// </summary>
    public partial class DevCloudFrm : Window
    {
        /// <summary>
        /// 设备SN(Dev_cloud_m 读取)
        /// </summary>
        public string sn = "";

        public DevCloudFrm()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Draws a 300 by 300 code of this fixed text into the image control; the returned
            // bitmap is not kept.
            QRCodeCreator("112233", 300, 300);
        }

        public void setTitle(string title)
        {
            // Sets the windowTitle text element, not Window.Title.
            this.windowTitle.Text = title;
        }

        #region 条形码生成
        //bitmap To ImageSource
        public static System.Windows.Media.Imaging.BitmapImage BitmapToImageSource(System.Drawing.Bitmap bitmap)
        {
            // Disposing the stream here is fine because the OnLoad cache option makes EndInit read
            // every pixel, so the image no longer needs the stream.
            using (MemoryStream memory = new MemoryStream())
            {
                bitmap.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                // Save leaves the position at the end of the PNG data, so it is rewound; otherwise
                // the decoder would find nothing to read.
                memory.Position = 0;
                System.Windows.Media.Imaging.BitmapImage bitmapimage = new System.Windows.Media.Imaging.BitmapImage();
                bitmapimage.BeginInit();
                bitmapimage.StreamSource = memory;
                bitmapimage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                bitmapimage.EndInit();
                bitmapimage.Freeze();  //必要操作

                return bitmapimage;
            }
        }

        /// <summary>
        /// Uses UTF-8, error correction level L and no quiet margin. Any exception is swallowed.
        /// The result is null if encoding fails, or the bitmap if only the display step fails, and
        /// the shown image is then left unchanged.
        /// </summary>
        public System.Drawing.Bitmap QRCodeCreator(string strMessage, int width, int height)
        {
            System.Drawing.Bitmap img = null;
            try
            {
                //■ 二维码条形图生成设置
                var barcodeWriter = new ZXing.BarcodeWriter
                {
                    Format = ZXing.BarcodeFormat.QR_CODE,
                    Options =
                    {
                        //■ 定义 字符串的格式
                        Hints ={
                                {ZXing.EncodeHintType.CHARACTER_SET,"UTF-8"},
                                {ZXing.EncodeHintType.ERROR_CORRECTION,ZXing.QrCode.Internal.ErrorCorrectionLevel.L}
                            },
                        Height = height,
                        Width = width,
                        Margin=0
                    }
                };
                //■ 按照指定配置生成条形对象 
                var result = barcodeWriter.Encode(strMessage);
                //■ 再通过 Write 方法获得图片
                img = barcodeWriter.Write(result);
                // This sets a control, so the method must be called on the UI thread.
                image.Source = BitmapToImageSource(img);
            }
            catch
            { }
            return img;
        }

        /// <summary>
        /// Uses the same settings but saves a BMP file instead of updating the window. If the save
        /// throws, the bitmap is still returned.
        /// </summary>
        public System.Drawing.Bitmap QRCodeCreatorToLabelPrint(string strMessage, int width, int height)
        {
            System.Drawing.Bitmap img = null;
            try
            {
                //■ 二维码条形图生成设置
                var barcodeWriter = new ZXing.BarcodeWriter
                {
                    Format = ZXing.BarcodeFormat.QR_CODE,
                    Options =
                    {
                        //■ 定义 字符串的格式
                        Hints ={
                                {ZXing.EncodeHintType.CHARACTER_SET,"UTF-8"},
                                {ZXing.EncodeHintType.ERROR_CORRECTION,ZXing.QrCode.Internal.ErrorCorrectionLevel.L}
                            },
                        Height = height,
                        Width = width,
                        Margin = 0
                    }
                };
                //■ 按照指定配置生成条形对象 
                var result = barcodeWriter.Encode(strMessage);
                //■ 再通过 Write 方法获得图片
                img = barcodeWriter.Write(result);

                img.Save("E://test//img//test.bmp", System.Drawing.Imaging.ImageFormat.Bmp);
            }
            catch
            { }
            return img;
        }
        #endregion
        private void Button_close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Registers the shown device as 添加到云 does, off the UI thread since the post can take
        /// long.
        /// </summary>
        private void Btn_Upload_Click(object sender, RoutedEventArgs e)
        {
            // Owner must be set to a MainWindow before this button is used.
            MainWindow mainWindow = (MainWindow)Owner;
            // Copies sn so the thread uses the value from the time of the click, even if sn
            // changes later.
            string devSn = sn;
            // A new Thread is a foreground thread by default, so an unfinished post keeps the
            // process running after the windows close.
            new System.Threading.Thread(() => mainWindow.AddSnToCloud(devSn)).Start();
        }
    }
}
