/*
 * Holds one multiple-choice question with its answer and up to five choice texts. Each text passes
 * through Decrypt4E as it is assigned and becomes an empty string when that returns null.
 * RRadioButton2Visibled to RRadioButton5Visibled report whether choices two to five have text.
 * Each instance gets its own group name and one colour per choice when it is created, and
 * MySelection keeps five selection flags.
 */
using System.Runtime.CompilerServices;
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.Utility;

using Microsoft.Maui.Graphics;

namespace ZalvaZo.Portable.TestSection {
  public class ClsRadioButton {
    public int Id { get; set; }
    public int IdParrent { get; set; }
    public int IdGroupQuestion { get; set; }

    private string _RRadioButton1 = "";

    public string RRadioButton1 {
      get => _RRadioButton1;
      set {
        // Every text setter follows this pattern, so a field is never null after an assignment;
        // reading before any assignment gives the initial empty string.
        _RRadioButton1 = value.Decrypt4E() ?? "";
      }
    }

    private string _RRadioButton2 = "";

    public string RRadioButton2 {
      get => _RRadioButton2;
      set {
        _RRadioButton2 = value.Decrypt4E() ?? "";
      }
    }

    public bool RRadioButton2Visibled {
      get {
        // True only when the text holds more than whitespace: "  " trims to "" and gives false,
        // while " b " gives true. The first choice has no such flag.
        return string.IsNullOrEmpty(RRadioButton2?.Trim()) == false ? true : false;
      }
    }

    private string _RRadioButton3 = "";

    public string RRadioButton3 {
      get => _RRadioButton3;
      set {
        _RRadioButton3 = value.Decrypt4E() ?? "";
      }
    }

    public bool RRadioButton3Visibled {
      get {
        return string.IsNullOrEmpty(RRadioButton3?.Trim()) == false ? true : false;
      }
    }


    private string _RRadioButton4 = "";

    public string RRadioButton4 {
      get => _RRadioButton4;
      set {
        _RRadioButton4 = value.Decrypt4E() ?? "";
      }
    }

    public bool RRadioButton4Visibled {
      get {
        return string.IsNullOrEmpty(RRadioButton4?.Trim()) == false ? true : false;
      }
    }

    private string _RRadioButton5 = "";

    public string RRadioButton5 {
      get => _RRadioButton5;
      set {
        _RRadioButton5 = value.Decrypt4E() ?? "";
      }
    }

    public bool RRadioButton5Visibled {
      get {
        return string.IsNullOrEmpty(RRadioButton5?.Trim()) == false ? true : false;
      }
    }

    private string _RAnswer = "";

    public string RAnswer {
      get => _RAnswer;
      set {
        _RAnswer = value.Decrypt4E() ?? "";
      }
    }

    private string _RQuestion = "";

    public string RQuestion {
      get => _RQuestion;
      set {
        _RQuestion = value.Decrypt4E() ?? "";
      }
    }

    public string RGroupName {
      get;
      set;
    } = Guid.NewGuid().ToString();

    public string RYourAnswer {
      get;
      set;
    } = "";

    public Color DefaultColor1 {
      get;
      // The colour is chosen once, from ClsUtil.MyDarkMode when the instance is created; a later
      // theme switch does not change existing instances.
      set;
    } = ClsUtil.MyDarkMode ? Colors.White : Colors.Black;

    public Color DefaultColor2 {
      get;
      set;
    } = ClsUtil.MyDarkMode ? Colors.White : Colors.Black;

    public Color DefaultColor3 {
      get;
      set;
    } = ClsUtil.MyDarkMode ? Colors.White : Colors.Black;

    public Color DefaultColor4 {
      get;
      set;
    } = ClsUtil.MyDarkMode ? Colors.White : Colors.Black;

    public Color DefaultColor5 {
      get;
      set;
    } = ClsUtil.MyDarkMode ? Colors.White : Colors.Black;

    public bool[] MySelection {
      get;
      set;
    }


    /// <summary>
    /// Allocates MySelection as five false flags, the same count as the choice texts.
    /// </summary>
    public ClsRadioButton() {
      MySelection = new bool[5];
      MySelection[0] = false;
      MySelection[1] = false;
      MySelection[2] = false;
      MySelection[3] = false;
      MySelection[4] = false;
    }
  }
}
