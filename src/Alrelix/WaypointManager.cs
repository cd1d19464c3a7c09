using UnityEngine;
using System.Collections.Generic;
using TowerDefense.Data;

// Waypoint 系统
// 主物体上挂载 WaypointManager

namespace Alrelix
{
	#if UNITY_EDITOR
	using UnityEditor;
	#endif


	// 针对某个场景的一个路线数据
	public class WaypointManager : MonoBehaviour 
	{
		public string SaveAssetPath; 			  // 储存路线的地方

		public List<PathData> pathList;       // 场景内所有的路线

		public PathData selected  { get; set; }   // 编辑模式中被选中的路线
	}

}
