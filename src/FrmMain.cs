/*
 * Loads an image, turns it into 8-bit grayscale with a palette where entry i is gray level i, and
 * runs one of two fixed-point delta-function edge detectors from the source picture into a copy
 * shown beside it. Loading, the check button, either radio button and form load all call
 * DetectEdges. DetectEdges locks both bitmaps, runs EdgeDetail when the D option is checked and
 * EdgeCoarse otherwise, and shows the elapsed time. Both detectors build integer kernels scaled by
 * 1024, repeat border pixels at the edges, and turn gradient magnitude into a byte through a
 * square-root table capped at 255. The result can be saved as PNG.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace EdgeDetectUseDeltaFunction
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// Binds RtlMoveMemory under the name CopyMemory for copying raw byte blocks between
        /// pointers.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory", SetLastError = true)]
        private static unsafe extern void CopyMemory(byte* Dest, byte* src, int Length);

        private const uint GMEM_FIXED = 0x0000;
        private const uint GMEM_ZEROINIT = 0x0040;
        /// <summary>
        /// Fixed, zero-filled memory, so the value GlobalAlloc returns can be used directly as a
        /// pointer.
        /// </summary>
        private const uint GPTR = (GMEM_FIXED | GMEM_ZEROINIT);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        private static extern IntPtr GlobalAlloc(UInt32 Flags, Int32 Length);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        private static extern IntPtr GlobalFree(IntPtr Handle);
        public FrmMain()
        {
            InitializeComponent();
        }

        private void CmdLoad_Click(object sender, EventArgs e)
        {
            OpenFileDialog OFD = new OpenFileDialog();
            OFD.Filter = "Bitmap files (*.bmp)|*.bmp|Jpeg files (*.jpg)|*.jpg|Png files (*.png)|*.png|All valid files (*.bmp/*.jpg/*.png)|*.bmp;*.jpg;*.png";
            // FilterIndex is 1-based, so 4 selects the combined bmp/jpg/png filter.
            OFD.FilterIndex = 4;
            OFD.RestoreDirectory = true;
            if (OFD.ShowDialog() == DialogResult.OK)
            {
                Bitmap Bmp = (Bitmap)Image.FromFile(OFD.FileName);
                // The detectors read each byte as a brightness, so anything that is not already
                // identity-palette 8-bit gray is converted first.
                if (!IsGrayBitmap(Bmp))
                {
                    //将图像处理为灰度模式
                    Bitmap BmpProcessed = ConvertToGrayModeBitmap(Bmp);
                    PicSrc.Image = BmpProcessed;
                    //重新建立副本给PicDest
                    PicDest.Image = (Bitmap)BmpProcessed.Clone();
                    // The converted bitmap has its own pixels, so the loaded original can be
                    // released.
                    Bmp.Dispose();
                }
                else
                {
                    PicSrc.Image = Bmp;
                    // PicDest gets its own copy so the detector can write into it while PicSrc
                    // stays unchanged as input.
                    PicDest.Image = (Bitmap)Bmp.Clone();
                }
                this.DetectEdges();
            }
        }
        /// <summary>
        /// δ Function 边缘检测算法
        /// </summary>
        /// <param name="Src">原图</param>
        /// <param name="Dest">结果图</param>
        /// <param name="Width">宽度</param>
        /// <param name="Height">高度</param>
        /// <param name="Stride">图像宽度（考虑位图类型）</param>
        /// <param name="Radius">半径</param>
        /// <param name="S0">横向平滑参数</param>
        /// <param name="T0">横向定位参数</param>
        /// <param name="S1">纵向平滑参数</param>
        /// <param name="T1">纵向定位参数</param>
        private unsafe void EdgeCoarse(byte* Src, byte* Dest, int Width, int Height, int Stride, int Radius = 2, double S0 = 3.0, double T0 = 3.0, double S1 = 2.0, double T1 = 2.0)
        {
            int x, y, i, j, idx, idy, GX, GY, AllG;
            byte* srcok;
            byte* destok;
            // Square-root lookup covering every squared magnitude up to 65535.
            int[] Sqrt = new int[65536];
            int[] FX = new int[2 * Radius + 1];
            int[] FY = new int[2 * Radius + 1];

            for (y = 0; y < 65536; y++)
                Sqrt[y] = (int)Math.Sqrt(y);
            // FX is odd (FX[-k] = -FX[k]), so its taps cancel on flat areas and it acts as a
            // derivative; FY is even and smooths.
            for (y = -Radius; y <= Radius; y++)
            {
                // Both formulas divide by y, so the centre tap is set to its limit: 0 for the odd
                // kernel and 1.0·1024 for the sinc-like one.
                if (y == 0)
                {
                    FX[y + Radius] = 0;
                    FY[y + Radius] = 1024;
                    continue;
                }
                FX[y + Radius] = (int)((Math.Cos(S1 * y) / y - Math.Sin(S1 * y) / S1 * (1.0 / (y * y) + 1.0 / (T1 * T1))) * Math.Exp(-y * y / (2.0 * T1 * T1)) * 1024);
                // With S0 = T0 = 3 at y = 1: sin(3)/3 ≈ 0.0470, times exp(-1/18) ≈ 0.946, times
                // 1024 ≈ 45.6, cast down to 45.
                FY[y + Radius] = (int)((Math.Sin(S0 * y) / (S0 * y)) * Math.Exp(-y * y / (2.0 * T0 * T0)) * 1024);
            }
            for (y = 0; y < Height; y++)
            {
                // Rows start Stride bytes apart, and Stride can be larger than Width because rows
                // are padded.
                destok = Dest + y * Stride;
                for (x = 0; x < Width; x++)
                {
                    GX = 0;
                    GY = 0;
                    for (j = -Radius; j <= Radius; j++)
                    {
                        idy = y + j;
                        // Clamping repeats the border rows, e.g. y = 0, j = -2 gives idy = -2,
                        // then 0.
                        idy = (idy < 0 ? 0 : idy);
                        idy = (idy >= Height ? Height - 1 : idy);
                        for (i = -Radius; i <= Radius; i++)
                        {
                            idx = x + i;
                            idx = (idx < 0 ? 0 : idx);
                            idx = (idx >= Width ? Width - 1 : idx);
                            srcok = Src + Stride * idy + idx;
                            // Each product holds two 1024-scaled factors, so shifting right by 20
                            // removes both. GX takes the derivative across columns and smooths
                            // along rows, and GY does the reverse.
                            GX += (FX[i + Radius] * FY[j + Radius] * (*srcok)) >> 20;
                            GY += (FY[i + Radius] * FX[j + Radius] * (*srcok)) >> 20;
                        }
                    }
                    AllG = GX * GX + GY * GY;
                    // 65025 is 255², so the table value is at most 255 and fits in a byte.
                    if (AllG > 65025)
                        AllG = 65025;
                    *destok = (byte)Sqrt[AllG];
                    destok++;
                }
            }
        }
        /// <summary>
        /// 细-δ Function 边缘检测算法
        /// </summary>
        /// <param name="Src">原图</param>
        /// <param name="Dest">结果图</param>
        /// <param name="Width">宽度</param>
        /// <param name="Height">高度</param>
        /// <param name="Stride">图像宽度（考虑位图类型）</param>
        /// <param name="Radius">半径</param>
        /// <param name="S">平滑参数</param>
        /// <param name="T">定位参数</param>
        private unsafe void EdgeDetail(byte* Src, byte* Dest, int Width, int Height, int Stride, int Radius = 2, double S = 1.57, double T = 1.0)
        {
            // Separable version: the same 1D derivative kernel F runs along the row for GX and
            // down the column for GY, with no cross smoothing.
            int x, y, j, idx, idy, GY, GX, AllG;
            byte* srcok;
            byte* destok;
            // The lookup table lives in unmanaged memory here and is freed at the end of the
            // method.
            byte* Sqrt = (byte*)GlobalAlloc(GPTR, 65536);
            int[] F = new int[2 * Radius + 1];

            for (y = 0; y < 65536; y++)
                *(Sqrt+y) = (byte)Math.Sqrt(y);
            for (y = -Radius; y <= Radius; y++)
            {
                if (y == 0)
                {
                    F[y + Radius] = 0;
                    continue;
                }
                // Same odd kernel formula as FX in EdgeCoarse, using one S and T for both
                // directions.
                F[y + Radius] = (int)((Math.Cos(S * y) / y - Math.Sin(S * y) / S * (1.0 / (y * y) + 1.0 / (T * T))) * Math.Exp(-y * y / (2.0 * T * T)) * 1024);
            }
            for (y = 0; y < Height; y++)
            {
                destok = Dest + y * Stride;
                for (x = 0; x < Width; x++)
                {
                    GX = 0;
                    GY = 0;
                    for (j = -Radius; j <= Radius; j++)
                    {

                        idx = x + j;
                        idx = (idx < 0 ? 0 : idx);
                        idx = (idx >= Width ? Width - 1 : idx);
                        srcok = Src + Stride * y + idx;
                        // Only one 1024-scaled factor is in the product, so shifting by 10
                        // restores pixel scale.
                        GX += (F[j + Radius] * (*srcok)) >> 10;

                        idy = y + j;
                        idy = (idy < 0 ? 0 : idy);
                        idy = (idy >= Height ? Height - 1 : idy);
                        srcok = Src + Stride * idy + x;
                        GY += (F[j + Radius] * (*srcok)) >> 10;
                    }
                    AllG = GX * GX + GY * GY;
                    if (AllG > 65025)
                        AllG = 65025;
                    *destok = *(Sqrt + AllG);
                    destok++;
                }
            }
            // Frees the table from GlobalAlloc once every row is written.
            GlobalFree((IntPtr)Sqrt);
        }

        /// <summary>
        /// Accepts only 8bpp indexed images whose 256 palette entries each have R = G = B = their
        /// own index, so a pixel byte is its gray level.
        /// </summary>
        private bool IsGrayBitmap(Bitmap Bmp)
        {
            bool IsGray;
            if (Bmp.PixelFormat == System.Drawing.Imaging.PixelFormat.Format8bppIndexed)
            {
                IsGray = true;
                if (Bmp.Palette.Entries.Length != 256)
                {
                    IsGray = false;
                }
                else
                {
                    for (int i = 0; i < Bmp.Palette.Entries.Length; i++)
                    {
                        if (Bmp.Palette.Entries[i].R != i || Bmp.Palette.Entries[i].G != i || Bmp.Palette.Entries[i].B != i)
                        {
                            IsGray = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                IsGray = false;
            }
            return IsGray;
        }
        /// <summary>
        /// 转成灰度图像
        /// </summary>
        /// <param name="Bmp"></param>
        /// <returns></returns>
        private unsafe Bitmap ConvertToGrayModeBitmap(Bitmap Bmp)
        {
            int X, Y, ColorStride, SrcStride;
            byte* ColorOk;
            byte* SrcOK;
            // Locking as 24bpp RGB converts any source format, and each pixel is stored as B, G, R
            // bytes.
            BitmapData ColorData = Bmp.LockBits(new Rectangle(0, 0, Bmp.Width, Bmp.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            Bitmap Gray = new Bitmap(Bmp.Width, Bmp.Height, PixelFormat.Format8bppIndexed);
            //设置灰度索引图像调色板(灰度值颜色索引表)
            ColorPalette cp = Gray.Palette;
            // Sets up the palette so that index i shows as gray level i, which is what
            // IsGrayBitmap requires.
            for (int i = 0; i < cp.Entries.Length; i++)
            {
                cp.Entries[i] = Color.FromArgb(255, i, i, i);
            }
            // The Palette getter returns a copy, so the edited palette only takes effect once it
            // is assigned back.
            Gray.Palette = cp;
            BitmapData GrayData = Gray.LockBits(new Rectangle(0, 0, Gray.Width, Gray.Height), ImageLockMode.ReadWrite, PixelFormat.Format8bppIndexed);

            int Width = ColorData.Width;
            int Height = ColorData.Height;
            ColorStride = ColorData.Stride;
            SrcStride = GrayData.Stride;

            for (Y = 0; Y < Height; Y++)
            {
                ColorOk = (byte*)ColorData.Scan0 + Y * ColorStride;
                SrcOK = (byte*)GrayData.Scan0 + Y * SrcStride;
                for (X = 0; X < Width; X++)
                {
                    //b×7472 + g×38469 + r×19595  b、g、r分别是RGB颜色分量，右移16位，相当于除以65536。   *0.114 + *0.587 + *0.299
                    *SrcOK = (byte)(((*ColorOk) * 7472 + *(ColorOk + 1) * 38469 + *(ColorOk + 2) * 19595) >> 16);
                    // Steps past the three bytes of one 24-bit pixel.
                    ColorOk += 3;
                    SrcOK++;
                }
            }

            Bmp.UnlockBits(ColorData);
            Gray.UnlockBits(GrayData);
            return Gray;
        }

        /// <summary>
        /// Switching options unchecks one radio button and checks the other, so both handlers fire
        /// and detection runs twice.
        /// </summary>
        private void Coarse_CheckedChanged(object sender, EventArgs e)
        {
            DetectEdges();
        }

        private void CmdCheck_Click(object sender, EventArgs e)
        {
            DetectEdges();
        }

        private void Detail_CheckedChanged(object sender, EventArgs e)
        {
            DetectEdges();
        }

        private unsafe void DetectEdges()
        {
            // Guards against a gray check failing on the source image, which the unsafe byte loops
            // depend on.
            if (!IsGrayBitmap((Bitmap)PicSrc.Image))
            {
                MessageBox.Show("无法处理非灰度图像.");
                return;
            }
            Bitmap SrcBmp = (Bitmap)PicSrc.Image;
            Bitmap DestBmp = (Bitmap)PicDest.Image;
            BitmapData SrcData = SrcBmp.LockBits(new Rectangle(0, 0, SrcBmp.Width, SrcBmp.Height), ImageLockMode.ReadWrite, PixelFormat.Format8bppIndexed);
            // Width, height and stride come from the destination, which is valid because PicDest
            // is a clone of PicSrc and has the same size.
            BitmapData DestData = DestBmp.LockBits(new Rectangle(0, 0, DestBmp.Width, DestBmp.Height), ImageLockMode.ReadWrite, PixelFormat.Format8bppIndexed);
            // Times only the detector call, not the locking.
            Stopwatch SW = new Stopwatch();
            SW.Start();
            //调用边缘检测算法处理图像
            if (Detail.Checked)
                EdgeDetail((byte*)SrcData.Scan0, (byte*)DestData.Scan0, DestData.Width, DestData.Height, DestData.Stride, 2, 1.57, 1.0);
            else
                EdgeCoarse((byte*)SrcData.Scan0, (byte*)DestData.Scan0, DestData.Width, DestData.Height, DestData.Stride, 2, 3.0, 3.0, 2.0, 2.0);
            SW.Stop();
            LblInfo.Text = " 处理用时: " + SW.ElapsedMilliseconds.ToString() + "ms";
            // Unlock before invalidating so the picture box can draw the updated pixels.
            SrcBmp.UnlockBits(SrcData);
            DestBmp.UnlockBits(DestData);
            PicDest.Invalidate();//更新PictureBox
        }

        private void CmdSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog SFD = new SaveFileDialog();
            SFD.Filter = "Png files (*.png)|*.png";
            SFD.RestoreDirectory = true;
            if (SFD.ShowDialog() == DialogResult.OK)
            {
                // Saves the detected edge image, not the source.
                PicDest.Image.Save(SFD.FileName, ImageFormat.Png);
            }
        }

        private void FrmMain_Load(object sender, EventArgs e)
        {
            // Runs detection on the images set by the designer, so an edge view appears before any
            // file is loaded.
            DetectEdges();
        }
    }
}
