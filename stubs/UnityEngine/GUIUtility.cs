// Stand-in for the Unity engine: GUIUtility, helpers that change the GUI matrix.
namespace UnityEngine
{
    public class GUIUtility
    {
        // As Unity: the pivot is taken out of the open groups, and the rotation is put in front of
        // the current matrix.
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            Matrix4x4 mat = GUI.matrix;
            Vector2 offset = GUI.Offset;
            Vector3 point = new Vector3(pivotPoint.x + offset.x, pivotPoint.y + offset.y, 0f);
            Matrix4x4 rotate = Matrix4x4.TRS(point, Quaternion.Euler(0f, 0f, angle), Vector3.one)
                * Matrix4x4.TRS(-point, Quaternion.identity, Vector3.one);
            GUI.matrix = rotate * mat;
        }
    }
}
