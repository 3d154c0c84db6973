/*
 * Source tree roots that an Xcode project path can be relative to, or absolute.
 */
using UnityEditor;

namespace UnityEditor.XCodeEditor
{
	public enum TreeEnum
	{
        ABSOLUTE,
        GROUP,
        BUILT_PRODUCTS_DIR,
        DEVELOPER_DIR,
        SDKROOT,
        SOURCE_ROOT,
	}
}
