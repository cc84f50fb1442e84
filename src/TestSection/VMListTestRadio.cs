/*
 * Scores and marks a radio-button quiz held as a list of ClsRadioButton questions. The ShowResult
 * command counts right answers with GetScore and shows the score in an action sheet. When the user
 * asks to compare, CompareResult paints each question's option colors green or red. The answer key
 * RAnswer can be either an option number from "1" to "5" or the text of the right option, and both
 * scoring and coloring handle the two forms. Changes reach the view by raising ListPages again.
 */
using ZalvaZo.Portable.UIModels;
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Web;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using System.Reflection;
using Microsoft.Maui.Graphics;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.TestSection
{
    public class VMListTestRadio : VmBaseClass
    {
         


        string _Ttitle_;
        public string Ttitle_
        {
            get { return _Ttitle_; }
            set { _Ttitle_ = value; OnPropertyChanged("Ttitle_"); }
        }
        /// <summary>
        /// Set only by the two-argument constructor; the parameterless one leaves this and
        /// ListPages null.
        /// </summary>
        public  ICommand ShowResult { get; set; }
        // this bool is to show and hide waiting posting in our page
        bool _wait;
        public bool wait
        {
            get { return _wait; }
            set { _wait = value; OnPropertyChanged("wait"); }
        }


        ObservableCollection<ClsRadioButton> _listPages;

        public ObservableCollection<ClsRadioButton> ListPages
        {
            get { return _listPages; }
            set { _listPages = value; OnPropertyChanged("ListPages"); }
        }


        /// <summary>
        /// Keeps the caller's collection itself, so the colors and answers later written to its
        /// items are seen by whoever built it.
        /// </summary>
        public VMListTestRadio(ObservableCollection<ClsRadioButton> _L, string TTitle1)
        {
            ListPages = _L;
            ShowResult = new Command((object s) => MyShowResult(s));

            Ttitle_ = TTitle1;



        }

        public VMListTestRadio()
        {
        }



        async void MyShowResult(object obj)
        {
            int sc = GetScore();
            var lif = "";
            // The command parameter is ignored. The score reads like "Your Scores: 3/5 questions",
            // the total being the number of questions in the list.
            lif = await Application.Current.MainPage.DisplayActionSheet("Your Scores: " + sc.ToString().Trim() + "/" + _listPages.Count.ToString() + " questions", null, null, "Compare Your Answers", "Cancel And Continue");

            // Only the compare choice changes anything; the other cases leave answers and colors
            // as they are.
            switch (lif)
            {

                case "Cancel And Continue":
                    break;

                case "Compare Your Answers":
                    CompareResult();
                    break;
                case "Try Again":
                    break;

            }

            // Recall the datasource for display immidiatly
            OnPropertyChanged("ListPages");
        }


        /// <summary>
        /// Clears every chosen answer but leaves the option colors as CompareResult set them.
        /// </summary>
        void ResetAll()
        {

            foreach (var v in _listPages)
            {
                v.RYourAnswer = "";


            }
        }
        /// <summary>
        /// Counts a question as right only when the trimmed chosen answer equals RAnswer exactly, or
        /// when RAnswer is the chosen option's number.
        /// An unanswered question with a null RYourAnswer throws here.
        /// </summary>
        int GetScore()
        {
            int a = 0;

            foreach (var v in _listPages)
            {
                // Example: with RAnswer "2" and the second option chosen, ChosenNumber gives "2"
                // and the question counts; with RAnswer "Paris" and "Paris " chosen, the trimmed
                // text matches instead.
                if (v.RYourAnswer.Trim() == v.RAnswer || ChosenNumber(v) == v.RAnswer)
                    a++;
            }
            return a;
        }

        /// <summary>
        /// The radio buttons hold the option text; this is the number ("1".."5") of the chosen one,
        /// as a numeric RAnswer names it, or "0".
        /// </summary>
        static string ChosenNumber(ClsRadioButton v) =>
            (Array.IndexOf(new[] { v.RRadioButton1, v.RRadioButton2, v.RRadioButton3, v.RRadioButton4, v.RRadioButton5 }, v.RYourAnswer.Trim()) + 1).ToString();

        /// <summary>
        /// Colors only the options that matter, the right one green and a wrong choice red; options
        /// colored by an earlier call keep their color.
        /// </summary>
        void CompareResult()
        {



            foreach (var v in _listPages)
            {
                //Check if the answer is in the quest
                if (v.RAnswer == "1" || v.RAnswer == "2" || v.RAnswer == "3" || v.RAnswer == "4" || v.RAnswer == "5")
                {

                    // Builds the property name from the chosen option number, so a choice of the
                    // third option turns DefaultColor3 red; a name with no such property is skipped.
                    var prop11 = v.GetType().GetProperty("DefaultColor" + ChosenNumber(v));
                    if (prop11 != null)
                    {
                        prop11.SetValue(v, Colors.Red, null);
                    }

                    // Green is set after red, so a right choice, which names the same property,
                    // ends up green.
                    var prop = v.GetType().GetProperty("DefaultColor" + v.RAnswer.Trim());
                    if (prop != null)
                    {
                        prop.SetValue(v, Colors.Green, null);
                    }
                }
                else
                {

                    // Here RAnswer holds option text, so the right option is found by comparing
                    // texts.
                    if (v.RRadioButton1 == v.RAnswer)
                        v.DefaultColor1 = Colors.Green;
                    if (v.RRadioButton2 == v.RAnswer)
                        v.DefaultColor2 = Colors.Green;
                    if (v.RRadioButton3 == v.RAnswer)
                        v.DefaultColor3 = Colors.Green;
                    if (v.RRadioButton4 == v.RAnswer)
                        v.DefaultColor4 = Colors.Green;
                    if (v.RRadioButton5 == v.RAnswer)
                        v.DefaultColor5 = Colors.Green;






                    // An option equal to the chosen answer turns green if that answer is also the
                    // key, else red; this runs after the key pass, so a wrong choice's red stays.
                    if (v.RYourAnswer == v.RRadioButton1)
                    {
                        if (v.RAnswer == v.RYourAnswer)
                            v.DefaultColor1 = Colors.Green;
                        else
                            v.DefaultColor1 = Colors.Red;
                    }
                    if (v.RYourAnswer == v.RRadioButton2)
                    {
                        if (v.RAnswer == v.RYourAnswer)
                            v.DefaultColor2 = Colors.Green;
                        else
                            v.DefaultColor2 = Colors.Red;
                    }

                    if (v.RYourAnswer == v.RRadioButton3)
                    {
                        if (v.RAnswer == v.RYourAnswer)
                            v.DefaultColor3 = Colors.Green;
                        else
                            v.DefaultColor3 = Colors.Red;
                    }

                    if (v.RYourAnswer == v.RRadioButton4)
                    {
                        if (v.RAnswer == v.RYourAnswer)
                            v.DefaultColor4 = Colors.Green;
                        else
                            v.DefaultColor4 = Colors.Red;
                    }

                    if (v.RYourAnswer == v.RRadioButton5)
                    {
                        if (v.RAnswer == v.RYourAnswer)
                            v.DefaultColor5 = Colors.Green;
                        else
                            v.DefaultColor5 = Colors.Red;
                    }
                    // These notifications come from this view model, not from the question item v.
                    OnPropertyChanged("DefaultColor1");
                    OnPropertyChanged("DefaultColor2");
                    OnPropertyChanged("DefaultColor3");
                    OnPropertyChanged("DefaultColor4");
                    OnPropertyChanged("DefaultColor5");


                }
            }




            // Recall the datasource for display immidiatly
            ObservableCollection<ClsRadioButton> LL = ListPages;
            // Setting the list to null and back makes the bound view let go of the list and read
            // every item again, so the new colors show.
            ListPages = null;
            OnPropertyChanged("ListPages");
            ListPages = LL;
            OnPropertyChanged("ListPages");
        }
    }
}
