/*
 * Builds a name-analysis screen for Globals.CurrentUserModel. The constructor fills the name
 * labels and the expression, aspiration and personality numbers, then walks the full name one
 * character at a time. Each letter becomes a VowelsControl that shows its value in either the
 * vowel or the consonant slot, and each space becomes a gap control. During the same walk, letter
 * values are tallied in Globals.Intensity, and any digit whose tally passes its own threshold is
 * listed in LblIntensity.
 */
using NumerologyExplorer.Classes;
using NumerologyExplorer.Controls;
using NumerologyExplorer.Models;
using static NumerologyExplorer.Models.NumerologyModel;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NumerologyExplorer.Views.Screens
{
    public partial class YourName : ContentPage
    {
        /// <summary>
        /// Rebuilt from scratch on every LoadVowelsCons call, with one entry per character of the
        /// full name, kept in name order.
        /// </summary>
        List<VowelsModel> VowelModels;
        VowelsModel VowelModel;

        public YourName()
        {
            InitializeComponent();
            // Both calls are made without awaiting, but neither body contains an await, so each
            // runs to completion here before the constructor returns.
            SetChartValues(Globals.CurrentUserModel);
            LoadVowelsCons(Globals.CurrentUserModel);
        }

        //Fill the expression, aspiration and personality numbers
        private void SetOtherDetails(NumerologyData numerologyModel)
        {
            // The three labels below read Globals.PredictionModel right after
            // NumerologyCls.SetYourName is called with this same model.
            NumerologyCls.SetYourName(numerologyModel);
            LblExpressionNum.Text = Globals.PredictionModel.Expression;
            LblAspirationNum.Text = Globals.PredictionModel.Aspiration;
            LblPersonalityNum.Text = Globals.PredictionModel.PersonalityNumber;
        }

        private async Task SetChartValues(NumerologyData numerologyModel)
        {
            SetOtherDetails(numerologyModel);
            UserName.Text = numerologyModel.FullName;
            // These labels are set through the main-thread queue, so they may be applied after the
            // constructor returns, while UserName above is set at once.
            Device.BeginInvokeOnMainThread(() =>
            {
                LblFullName.Text = numerologyModel.FullName;
                LblNickName.Text = numerologyModel.NickName;
                LblFullNameNum.Text = NumerologyCls.GetNameValue(numerologyModel.FirstName).ToString();
                LblMiddleNameNum.Text = NumerologyCls.GetNameValue(numerologyModel.MiddleName).ToString();
                LblLastNameNum.Text = NumerologyCls.GetNameValue(numerologyModel.LastName).ToString();
            });
        }

        //Load Vowels and Consonents
        private async Task LoadVowelsCons(NumerologyData numerologyModel)
        {
            VowelModels = new List<VowelsModel>();

            // Indexed by letter value 0 to 9. Each slot collects its digit once per occurrence, so
            // the string's length is the count: three letters worth 5 leave "555" in slot 5,
            // length 3.
            Globals.Intensity = new string[10];

            for (int i = 0; i <= numerologyModel.FullName.Length - 1; i++)
            {
                VowelModel = new VowelsModel();
                var strChar = numerologyModel.FullName.Substring(i, 1);
                string strFullNameValue;
                // Whitespace characters become gap entries, and every other character is scored as
                // a letter.
                if (!string.IsNullOrWhiteSpace(strChar))
                {
                    VowelModel.Name = strChar;
                    VowelModel.Gap = false;
                    strFullNameValue = Convert.ToString(NumerologyCls.GetNameValue(strChar));
                    if (NumerologyCls.isVowel(Convert.ToChar(strChar)))
                    {
                        VowelModel.Vowels = strFullNameValue;
                    }
                    else
                    {
                        VowelModel.Cons = strFullNameValue;
                    }
                    VowelModels.Add(VowelModel);

                    if (strFullNameValue != " ")
                    {
                        // Appending to a null slot yields just the digit, so the slots need no
                        // setup before their first hit.
                        Globals.Intensity[Convert.ToInt32(strFullNameValue)] += strFullNameValue;
                    }
                }
                else
                {
                    // Gap entries carry "1" in every text field, and the Gap flag marks them as
                    // word breaks.
                    VowelModel.Gap = true;
                    VowelModel.Vowels = "1";
                    VowelModel.Name = "1";
                    VowelModel.Cons = "1";
                    VowelModels.Add(VowelModel);
                }
            }
            // Clearing first stops repeated calls from stacking controls, and one control is then
            // added per entry in name order.
            HeaderListView.Children.Clear();
            VowelModels.ForEach(item =>
            {
                var views = new VowelsControl(item.Vowels, item.Name, item.Cons, item.Gap);
                HeaderListView.Children.Add(views);
            });

            LblIntensity.Text = null;
            // Unused digits get "0", whose length of 1 is at or below every threshold below, so
            // they are never listed, and the Length checks never hit null.
            for (var i = 1; i <= 9; i++)
            {
                if (Globals.Intensity[i] == null)
                {
                    Globals.Intensity[i] = "0";
                }
            }

            // Each digit has its own threshold on its count: 1 and 9 need more than 3, 3 and 6
            // more than 2, 5 more than 4, and the rest more than 1. The first listed digit is
            // written bare and later ones get a leading comma, so four 1s and two 2s give "1, 2".
            if (Globals.Intensity[1].Length > 3)
            {
                if (string.IsNullOrWhiteSpace(LblIntensity.Text))
                    LblIntensity.Text += 1.ToString();
                else
                    LblIntensity.Text += ", 1";
            }
            if (Globals.Intensity[2].Length > 1)
            {
                if (string.IsNullOrWhiteSpace(LblIntensity.Text))
                    LblIntensity.Text += 2.ToString();
                else
                    LblIntensity.Text += ", 2";
            }
            if (Globals.Intensity[3].Length > 2)
            {
                if (string.IsNullOrWhiteSpace(LblIntensity.Text))
                    LblIntensity.Text += 3.ToString();
                else
                    LblIntensity.Text += ", 3";
            }
            if (Globals.Intensity[4].Length > 1)
            {
                if (string.IsNullOrWhiteSpace(LblIntensity.Text))
                    LblIntensity.Text += 4.ToString();
                else
                    LblIntensity.Text += ", 4";
            }
            if (Globals.Intensity[5].Length > 4)
            {
                if (string.IsNullOrWhiteSpace(LblIntensity.Text))
                    LblIntensity.Text += 5.ToString();
                else
                    LblIntensity.Text += ", 5";
            }
            if (Globals.Intensity[6].Length > 2)
            {
                if (string.IsNullOrWhiteSpace(LblIntensity.Text))
                    LblIntensity.Text += 6.ToString();
                else
                    LblIntensity.Text += ", 6";
            }
            if (Globals.Intensity[7].Length > 1)
            {
                if (string.IsNullOrWhiteSpace(LblIntensity.Text))
                    LblIntensity.Text += 7.ToString();
                else
                    LblIntensity.Text += ", 7";
            }
            if (Globals.Intensity[8].Length > 1)
            {
                if (string.IsNullOrWhiteSpace(LblIntensity.Text))
                    LblIntensity.Text += 8.ToString();
                else
                    LblIntensity.Text += ", 8";
            }
            // Because the checks run from 1 to 9, listed digits always appear in ascending order.
            if (Globals.Intensity[9].Length > 3)
            {
                if (string.IsNullOrWhiteSpace(LblIntensity.Text))
                    LblIntensity.Text += 9.ToString();
                else
                    LblIntensity.Text += ", 9";
            }
        }
    }
}
