/*
 * Declares an empty internal class and ClsNewTestGroup, a group record whose Name and Picture are
 * decoded with Decrypt5E, keyed by the Id text.
 */
using System.Runtime.CompilerServices;
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.Utility;

using Microsoft.Maui.ApplicationModel;

namespace ZalvaZo.Portable.TestSection {
  internal class EmptyTestSection {
  }

  public class ClsNewTestGroup {
    public int Id { get; set; }

    private string _Name;

    public string Name {
      get => _Name;
      set {
        // Reads Id at assignment time, so Id must be set first; otherwise the key is "0".
        _Name = value.Decrypt5E(Id.ToString()) ?? "";
      }
    }

    public int ParrentId {
      get;
      set;
    }

    public int ShowOrder {
      get;
      set;
    }

    private string _Picture;

    public string Picture {
      get => _Picture;
      set {
        _Picture = value.Decrypt5E(Id.ToString()) ?? "";
      }
    }

    public int MenueList {
      get;
      set;
    }

    public ClsNewTestGroup() {
    }
  }
}
