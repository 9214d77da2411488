/*
 * Tests the Clock control without waiting on real time. The private Tick method is called with a
 * chosen moment, and the private OnPaint draws into a bitmap whose pixels are checked at dial
 * angles. The remaining tests tick through minute, quarter, half, hour and day boundaries and
 * record the events raised. They also check that the tooltip follows its switches and that the
 * name text follows culture and stamp settings. All private members are reached by reflection, so
 * renaming them breaks these tests at run time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using FontsClock;
using Xunit;

public class ClockTests
{
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

    static void Tick(Clock clock, DateTime now)
    {
        // Tick takes the moment as an argument, so a test sets the time instead of waiting for it.
        typeof(Clock).GetMethod("Tick", Private).Invoke(clock, new object[] { now });
    }

    static Bitmap Paint(Clock clock)
    {
        // The caller disposes the returned bitmap; OnPaint gets the whole client rectangle as its
        // clip.
        Bitmap bitmap = new Bitmap(clock.Width, clock.Height);
        using (Graphics g = Graphics.FromImage(bitmap))
            typeof(Clock).GetMethod("OnPaint", Private).Invoke(clock, new object[] { new PaintEventArgs(g, clock.ClientRectangle) });
        return bitmap;
    }

    // the pixel at a dial angle (0 = 12 o'clock, clockwise) and a distance from the centre
    static bool HasColor(Bitmap bitmap, float degrees, float distance, Color color)
    {
        double a = degrees * Math.PI / 180;
        // Angle 0 points up and angles grow clockwise, and screen y grows downward, hence the
        // minus. On a 200×200 bitmap, 90° at distance 40 gives (140, 100).
        int x = (int)Math.Round(bitmap.Width / 2 + distance * Math.Sin(a));
        int y = (int)Math.Round(bitmap.Height / 2 - distance * Math.Cos(a));
        // A 3×3 block around the point allows for rounding and anti-aliasing; a point within one
        // pixel of an edge would make GetPixel throw ArgumentOutOfRangeException.
        for (int dx = -1; dx <= 1; dx++)
            for (int dy = -1; dy <= 1; dy++)
                if (bitmap.GetPixel(x + dx, y + dy).ToArgb() == color.ToArgb()) return true;
        return false;
    }

    [Fact]
    public void HandsPointAtTheTime()
    {
        using (Clock clock = new Clock())
        {
            clock.Size = new Size(200, 200);
            clock.BackColor = Color.Black;
            clock.DrawHands = true;
            clock.DrawSecHand = true;
            clock.SmallCircle = true;
            clock.HourColor = Color.Red;
            clock.MinuteColor = Color.Lime;
            clock.SecondColor = Color.Blue;
            clock.SecondBack = 20;
            // At 21:30:15 the hour hand is at 9.504 × 30 ≈ 285.1°, the minute hand at 30.25 × 6 =
            // 181.5° and the second hand at 15 × 6 = 90°.
            Tick(clock, new DateTime(2024, 5, 6, 21, 30, 15));
            using (Bitmap bitmap = Paint(clock))
            {
                Assert.True(HasColor(bitmap, 285, 40, Color.Red));     // half past nine
                Assert.True(HasColor(bitmap, 181.5f, 40, Color.Lime)); // 30 min 15 s
                Assert.True(HasColor(bitmap, 90, 40, Color.Blue));     // 15 s
                Assert.True(HasColor(bitmap, 270, 12, Color.Blue));    // the tail, 20% of the hand
                // The tail reaches 12 pixels from the centre but stops before 30 pixels.
                Assert.False(HasColor(bitmap, 270, 30, Color.Blue));
                Assert.False(HasColor(bitmap, 0, 40, Color.Red));
            }
        }
    }

    [Fact]
    public void DigitalFaceFillsTheGivenPaths()
    {
        using (Clock clock = new Clock())
        using (GraphicsPath hm = new GraphicsPath())
        using (GraphicsPath colon = new GraphicsPath())
        {
            clock.Size = new Size(100, 50);
            clock.BackColor = Color.Black;
            // The digit rectangle covers x 10 to 30 and y 10 to 40, and contains (20, 25). The
            // colon covers x 45 to 55 and y 20 to 30, and contains (50, 25). Point (80, 25) lies
            // outside both and keeps the black background.
            hm.AddRectangle(new Rectangle(10, 10, 20, 30));
            colon.AddRectangle(new Rectangle(45, 20, 10, 10));
            clock.SetDigitalPaths(hm, colon);
            clock.DigitalClock = true;
            clock.DigitColor = Color.Red;
            clock.ColonColor = Color.Lime;
            using (Bitmap bitmap = Paint(clock))
            {
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(20, 25).ToArgb());
                Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(50, 25).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(80, 25).ToArgb());
            }
            // With the transparent fill the digits are not filled, so (20, 25) shows the
            // background.
            clock.FillDigits = FillDigits.Прозрачный;
            using (Bitmap bitmap = Paint(clock))
                Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(20, 25).ToArgb());
        }
    }

    [Fact]
    public void BoundariesRaiseTheirEvents()
    {
        using (Form form = new Form())
        using (Clock clock = new Clock())
        {
            List<string> raised = new List<string>();
            clock.NewSecond += (s, e) => raised.Add("Second");
            clock.NewMinute += (s, e) => raised.Add("Minute");
            clock.NewHour += (s, e) => raised.Add("Hour");
            clock.NewHalf += (s, e) => raised.Add("Half");
            clock.NewFourth += (s, e) => raised.Add("Fourth");
            clock.NewDay += (s, e) => raised.Add("Day");

            // the clock's own timer keeps time while the window is hidden
            clock.Parent = form;
            DateTime end = DateTime.Now.AddSeconds(2);
            while (!raised.Contains("Second") && DateTime.Now < end) Application.DoEvents();
            Assert.Contains("Second", raised);

            // The first Tick sets the starting moment and its events are cleared, so only the
            // boundaries between from and to are kept. They are sorted, so the order in which they
            // are raised doesn't matter.
            Func<string, string, string> step = (from, to) =>
            {
                Tick(clock, DateTime.Parse(from, CultureInfo.InvariantCulture));
                raised.Clear();
                Tick(clock, DateTime.Parse(to, CultureInfo.InvariantCulture));
                raised.Sort();
                return string.Join(",", raised);
            };
            Assert.Equal("", step("2024-05-06 12:00:06.1", "2024-05-06 12:00:06.9"));
            Assert.Equal("Second", step("2024-05-06 12:00:05.9", "2024-05-06 12:00:06.1"));
            Assert.Equal("Minute,Second", step("2024-05-06 12:04:59", "2024-05-06 12:05:00"));
            Assert.Equal("Fourth,Minute,Second", step("2024-05-06 13:14:59", "2024-05-06 13:15:00"));
            // At :30 only Half is raised, not Fourth; at :00 only Hour, not Half or Fourth.
            Assert.Equal("Half,Minute,Second", step("2024-05-06 13:29:59", "2024-05-06 13:30:00"));
            Assert.Equal("Fourth,Minute,Second", step("2024-05-06 13:44:59", "2024-05-06 13:45:00"));
            Assert.Equal("Hour,Minute,Second", step("2024-05-06 13:59:59", "2024-05-06 14:00:00"));
            Assert.Equal("Day,Hour,Minute,Second", step("2024-05-06 23:59:59", "2024-05-07 00:00:00"));
        }
    }

    [Fact]
    public void ToolTipFollowsSettings()
    {
        using (Clock clock = new Clock())
        {
            // GetToolTip can return null, which the lambda turns into an empty string for the
            // Contains checks.
            ToolTip toolTip = (ToolTip)typeof(Clock).GetField("toolTip", Private).GetValue(clock);
            Func<string> tip = () => toolTip.GetToolTip(clock) ?? "";
            string date = Common.Now.ToString("D", CultureInfo.InvariantCulture);
            clock.CommonTips = "щелчки";
            clock.ShowTime = true;
            clock.ShowDate = false;
            Assert.Contains(Common.Now.ToShortTimeString(), tip());
            Assert.DoesNotContain(date, tip());
            // CommonTips shows only while ShowTips is on.
            Assert.DoesNotContain("щелчки", tip());
            clock.ShowDate = true;
            clock.ShowTips = true;
            Assert.Contains(date, tip());
            Assert.Contains("щелчки", tip());
            clock.ShowTime = false;
            clock.ShowTips = false;
            Assert.DoesNotContain(Common.Now.ToShortTimeString(), tip());
            clock.ShowDate = false;
            // With time, date and tips all off, nothing but whitespace is left.
            Assert.Equal("", tip().Trim());
        }
    }

    [Fact]
    public void NameStampFollowsCultureAndPattern()
    {
        using (Clock clock = new Clock())
        {
            // NameText is private, so it is read by reflection after each setting.
            PropertyInfo name = typeof(Clock).GetProperty("NameText", Private);
            Tick(clock, new DateTime(2024, 5, 6, 21, 30, 15));
            // The chosen culture is used only while WhatCulture is Некоторый; Неизменяемый
            // switches to the invariant culture, so the ticked Monday reads "lundi" and then
            // "Monday".
            clock.SpecCulture = new CultureInfo("fr-FR");
            clock.WhatCulture = Culture.Некоторый;
            clock.WhatTheName = WhatTheName.ДеньНедели;
            Assert.Equal("lundi", name.GetValue(clock));
            clock.WhatCulture = Culture.Неизменяемый;
            Assert.Equal("Monday", name.GetValue(clock));
            clock.WhatTheName = WhatTheName.Дата;
            // Dates and times follow the custom patterns only while UseStamps is on.
            clock.UseStamps = true;
            clock.DateStamp = "dd.MM.yyyy";
            Assert.Equal("06.05.2024", name.GetValue(clock));
            clock.WhatTheName = WhatTheName.Время;
            // Under the invariant culture, "h:mm tt" turns 21:30 into "9:30 PM".
            clock.TimeStamp = "h:mm tt";
            Assert.Equal("9:30 PM", name.GetValue(clock));
        }
    }
}
