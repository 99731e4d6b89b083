/*
 * Opens one number tile from each of the four sections on a database seeded with one person. What
 * PredictionView shows is compared with the Numerology rows, read straight through the app's
 * connection. Each Tiles row gives the section frame, its title, the tile, the category, the
 * number and the expected heading. OpenEachTile walks the rows in order and also checks that back
 * returns first to the section and then to Home.
 */
using System;
using NumerologyExplorer.Classes;
using Xamarin.Forms;
using Xunit;

namespace NumerologyExplorer.Tests
{
    /// <summary>
    /// A number tile of each section opens PredictionView with the text of its category and number
    /// (John Smith, 15 Jul 1985: life path 9, expression 8, life path - expression bridge 1, first pinnacle 4).
    /// </summary>
    public class PredictionViewTests
    {
        private static readonly string[][] Tiles =
        {
            new[] { "BirthDateFrame", "Your Birth Date", "FrameLifePN", "LifePath", "9", "Life Path 9" },
            new[] { "YourNameFrame", "Your Name", "FrameExpressionNum", "Expression", "8", "Expression 8" },
            new[] { "YourChartsFrame", "Your Charts", "FrameLifePathE", "BridgeLifePathExpression", "1", "Life Path - Expression Bridge 1" },
            new[] { "PredictionsFrame", "Your Predictions", "FrameFirstP", "Pinnacles1", "4", "First Pinnacle 4" }
        };

        private readonly ConsoleHost _host;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder with one
        /// person, and the app is left on Home after BtnView.png.
        /// </summary>
        public PredictionViewTests()
        {
            string folder = TestHost.OpenDatabase();
            TestHost.InsertPerson("John", "Smith", "15 Jul 1985");
            _host = TestHost.StartApp(folder);
            _host.Execute("tap BtnView.png");
        }

        private static string Text(string category, string head)
        {
            string text = Globals.InterfaceConnection.ExecuteScalar<string>(
                "SELECT Val FROM Numerology WHERE Category = ? AND Head = ?", category, head);
            // Newlines become the two characters backslash and n, so a multi-line text can be
            // matched against a single screen line.
            return text?.Replace("\n", "\\n");
        }

        /// <summary>Opens each tile's text from its section, then goes back to the section and to Home; returns the texts shown.</summary>
        private string[] OpenEachTile()
        {
            var shown = new string[Tiles.Length];
            for (int i = 0; i < Tiles.Length; i++)
            {
                string[] tile = Tiles[i];
                _host.Execute("tap " + tile[0]);
                shown[i] = _host.Execute("tap " + tile[2]);

                string section = _host.Execute("back");
                Assert.Contains("== PredictionData ==", section);
                Assert.Contains("[title] Label: " + tile[1] + Environment.NewLine, section);
                Assert.Contains(" " + tile[2] + Environment.NewLine, section);
                Assert.Contains("== Home ==", _host.Execute("back"));
            }
            return shown;
        }

        [Fact]
        public void NumberTile_OpensTheTextOfItsNumber_WithTheAboutAndTheName_AndBackReturnsToTheSection()
        {
            string[] shown = OpenEachTile();

            for (int i = 0; i < Tiles.Length; i++)
            {
                string[] tile = Tiles[i];
                // The stored text starts with the heading and two escaped newlines (four
                // characters) before the body. For "Life Path 9" (11 characters), the body
                // therefore starts at index 15.
                string body = Text(tile[3], tile[4]).Substring(tile[5].Length + 4);
                Assert.Contains("== PredictionView ==", shown[i]);
                Assert.Contains("Label HeadingLbl: " + tile[5] + Environment.NewLine, shown[i]);
                Assert.Contains("Label RtfDataView: " + body + Environment.NewLine, shown[i]);
                Assert.Contains("Label AboutLbl: " + Text(tile[3], "About") + Environment.NewLine, shown[i]);
                Assert.Contains("[title] Label UserName: John Smith" + Environment.NewLine, shown[i]);
            }
        }

        [Fact]
        public void CategoryWithoutAboutRow_StillOpensItsText()
        {
            // Only the About rows of the four tiles' categories are deleted, and this happens
            // before any tile is opened.
            Globals.InterfaceConnection.Execute("DELETE FROM Numerology WHERE Head = 'About' AND Category IN (?, ?, ?, ?)",
                Tiles[0][3], Tiles[1][3], Tiles[2][3], Tiles[3][3]);

            string[] shown = OpenEachTile();

            for (int i = 0; i < Tiles.Length; i++)
            {
                Assert.Contains("Label HeadingLbl: " + Tiles[i][5] + Environment.NewLine, shown[i]);
                // Without an About row, the view must leave out the about label entirely.
                Assert.DoesNotContain("AboutLbl", shown[i]);
            }
        }
    }
}
