/*
 * NUnit tests that drive the private members of FrmMain through reflection, in the same way the
 * form's own controls would. SetUp shows a fresh form for each test, and TearDown disposes it.
 * LoadStep builds a black-to-white step image with the form's gray converter. It places the result
 * in PicSrc and a copy in PicDest. Tests then trigger detection, by a click handler or a radio
 * button, and read pixel rows of PicDest back to check where edges appear.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;

namespace EdgeDetectUseDeltaFunction.Tests
{
    /// <summary>
    /// FrmMain 的成员都是私有的：通过反射，按窗体自身的连接方式调用。
    /// </summary>
    [TestFixture]
    public class FrmMainTests
    {
        private FrmMain Form;

        [SetUp]
        public void SetUp()
        {
            Form = new FrmMain();
            Form.Show();
            // Lets queued window messages be handled, so work started by showing the form finishes
            // before a test reads its state.
            Application.DoEvents();
        }

        [TearDown]
        public void TearDown()
        {
            Form.Dispose();
        }

        private object Field(string Name)
        {
            // Returns null when no such field exists, so a misspelt name fails here with a
            // NullReferenceException.
            return typeof(FrmMain).GetField(Name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        private object Call(string Name, params object[] Args)
        {
            // DeclaredOnly keeps inherited Form methods from matching a name.
            return typeof(FrmMain).GetMethod(Name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).Invoke(Form, Args);
        }

        private Bitmap Image(string PicName)
        {
            return (Bitmap)((PictureBox)Field(PicName)).Image;
        }

        /// <summary>
        /// 左半黑、右半白的竖直阶跃灰度图，放入两个窗格，如同加载图像
        /// </summary>
        private void LoadStep()
        {
            Bitmap Color24 = new Bitmap(20, 8, PixelFormat.Format24bppRgb);
            for (int y = 0; y < 8; y++)
                for (int x = 0; x < 20; x++)
                    Color24.SetPixel(x, y, x < 10 ? Color.Black : Color.White);
            // Goes through the form's own converter so the test image has the same format as a
            // loaded picture.
            Bitmap Gray = (Bitmap)Call("ConvertToGrayModeBitmap", Color24);
            ((PictureBox)Field("PicSrc")).Image = Gray;
            ((PictureBox)Field("PicDest")).Image = (Bitmap)Gray.Clone();
        }

        private static int[] Row(Bitmap Bmp, int y)
        {
            int[] Values = new int[Bmp.Width];
            for (int x = 0; x < Bmp.Width; x++)
                Values[x] = Bmp.GetPixel(x, y).R;
            return Values;
        }

        /// <summary>
        /// 阶跃处亮，平坦处暗
        /// </summary>
        private int[] AssertStepEdge(int Dark)
        {
            int[] Edge = Row(Image("PicDest"), 4);
            // The step lies between columns 9 and 10, and the edge may be drawn on either side, so
            // the brighter of the two is checked.
            Assert.That(Math.Max(Edge[9], Edge[10]), Is.GreaterThan(150), string.Join(",", Edge));
            // Columns 2 and 17 lie well inside the flat regions, where the response must stay at
            // or below Dark.
            Assert.That(Edge[2], Is.LessThanOrEqualTo(Dark), string.Join(",", Edge));
            Assert.That(Edge[17], Is.LessThanOrEqualTo(Dark), string.Join(",", Edge));
            return Edge;
        }

        [Test]
        public void StartRunsDetectionOnBuiltInPicture()
        {
            StringAssert.Contains("处理用时", ((Label)Field("LblInfo")).Text);
            Assert.IsTrue((bool)Call("IsGrayBitmap", Image("PicSrc")));
            Assert.IsTrue((bool)Call("IsGrayBitmap", Image("PicDest")));
        }

        [Test]
        public void LoadConvertsColourToGrayAndTellsGrayApart()
        {
            Bitmap Color24 = new Bitmap(3, 1, PixelFormat.Format24bppRgb);
            Color24.SetPixel(0, 0, Color.FromArgb(255, 0, 0));
            Color24.SetPixel(1, 0, Color.FromArgb(0, 255, 0));
            Color24.SetPixel(2, 0, Color.FromArgb(0, 0, 255));
            Bitmap Gray = (Bitmap)Call("ConvertToGrayModeBitmap", Color24);
            // The expected values equal 0.299, 0.587 and 0.114 of 255 with the fraction dropped,
            // for example 0.587 × 255 = 149.685 → 149.
            Assert.AreEqual(new[] { 76, 149, 29 }, Row(Gray, 0));
            Assert.IsTrue((bool)Call("IsGrayBitmap", Gray));
            Assert.IsFalse((bool)Call("IsGrayBitmap", Color24));
            ColorPalette Palette = Gray.Palette;
            // A single non-gray palette entry must be enough to reject the bitmap.
            Palette.Entries[200] = Color.FromArgb(255, 200, 0, 0);
            Gray.Palette = Palette;
            Assert.IsFalse((bool)Call("IsGrayBitmap", Gray));
        }

        [Test]
        public void CheckWithCoarseFindsStepAndKeepsSource()
        {
            LoadStep();
            int[] Source = Row(Image("PicSrc"), 4);
            Call("CmdCheck_Click", null, EventArgs.Empty);
            AssertStepEdge(40);
            Assert.AreEqual(Source, Row(Image("PicSrc"), 4));
        }

        [Test]
        public void DetailAndCoarseRadiosEachRunTheirOwnAlgorithm()
        {
            LoadStep();
            ((RadioButton)Field("Detail")).Checked = true;
            int[] Detail = AssertStepEdge(5);
            ((RadioButton)Field("Coarse")).Checked = true;
            // Coarse is allowed more leftover brightness on flat areas than Detail (40 against 5).
            int[] Coarse = AssertStepEdge(40);
            Assert.AreNotEqual(Detail, Coarse);
        }

        [Test]
        public void SavedPngReadsBackWithSameGrayValues()
        {
            LoadStep();
            Call("CmdCheck_Click", null, EventArgs.Empty);
            string FileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            Image("PicDest").Save(FileName, ImageFormat.Png);
            // Disposing the loaded bitmap releases its lock on the file before it is deleted.
            using (Bitmap Saved = new Bitmap(FileName))
                for (int y = 0; y < 8; y++)
                    Assert.AreEqual(Row(Image("PicDest"), y), Row(Saved, y));
            File.Delete(FileName);
        }
    }
}
