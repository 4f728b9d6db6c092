/*
 * Editor context-menu tool that moves each child of this object under the same-named object in the
 * map icon hierarchy, then deletes itself. Children are listed first because reparenting shifts
 * the child indices.
 */
using System.Collections.Generic;
using MyDebug;
using UnityEngine;
using Debug = MyDebug.Debug;

//地图上的警报箭头不能作为MapController的子对象存在，所以使用菜单命令将其复制出来
public class MapWarnArrowPanel : MonoBehaviour
{
    [ContextMenu("Execute")]
    private void DispatchChildren()
    {
        var childCount = this.transform.childCount;
        var childList = new List<Transform>();
        for (int i = 0; i < childCount; ++i)
        {
            childList.Add(this.transform.GetChild(i));
        }
        try
        {
            string prefix = "UI Root (3D)/Panel/MapController/MapIcons/";
            foreach (var child in childList)
            {
                var address = prefix + child.gameObject.name;
                Debug.LogWarning(address);
                var obj = GameObject.Find(address);
                // A missing target leaves obj null, so this line throws and the catch returns
                // every child to this object.
                child.parent = obj.transform;
            }
            Debug.LogWarning("DispatchChildren Success!");
            DestroyImmediate(gameObject);
        }
        catch
        {
            foreach (var child in childList)
            {
                child.transform.parent = this.transform;
            }
            Debug.LogError("DispatchChildren Error!");
        }

    }
}
