/*
 * Defines the build phase kinds of an Xcode project as thin subclasses of PBXBuildPhase. Each is
 * built from a guid and its parsed property dictionary. The copy-files phase can also be created
 * from scratch with default properties for embedding frameworks.
 */
namespace UnityEditor.XCodeEditor
{
  /// <summary>
  /// PBXFrameworksBuildPhase extends the PBXBuildPhase class.
  /// </summary>
  public class PBXFrameworksBuildPhase : PBXBuildPhase
  {
    public PBXFrameworksBuildPhase( string guid, PBXDictionary dictionary )
      : base( guid, dictionary )
    {
    }
  }

  public class PBXResourcesBuildPhase : PBXBuildPhase
  {
    public PBXResourcesBuildPhase( string guid, PBXDictionary dictionary )
      : base( guid, dictionary )
    {
    }
  }

  /// <summary>
  /// PBXShellScriptBuildPhase extends PBXBuildPhase.
  /// </summary>
  public class PBXShellScriptBuildPhase : PBXBuildPhase
  {
    public PBXShellScriptBuildPhase( string guid, PBXDictionary dictionary )
      : base( guid, dictionary )
    {
    }
  }
  
  /// <summary>
  /// PBXSourcesBuildPhase class extends the PBXBuildPhase superclass.
  /// </summary>
  public class PBXSourcesBuildPhase : PBXBuildPhase
  {
    public PBXSourcesBuildPhase( string guid, PBXDictionary dictionary )
      : base( guid, dictionary )
    {
    }
  }

  public class PBXCopyFilesBuildPhase : PBXBuildPhase
  {
    /// <summary>
    /// Fills in the keys a new copy-files phase needs: the caller's buildActionMask, an empty
    /// destination path, a fixed subfolder spec, the Embed Frameworks name, and
    /// runOnlyForDeploymentPostprocessing set to 0.
    /// </summary>
    public PBXCopyFilesBuildPhase( int buildActionMask )
    {
      Add("buildActionMask", buildActionMask);
      Add("dstPath", string.Empty);
      Add("dstSubfolderSpec", 10);
      Add("name", "Embed Frameworks");
      Add("runOnlyForDeploymentPostprocessing", 0);
    }

    public PBXCopyFilesBuildPhase( string guid, PBXDictionary dictionary )
      : base( guid, dictionary )
    {
    }

  }

}
