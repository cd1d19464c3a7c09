/*
 * Map layout for a level, sent as several JSON strings inside one ISFSObject and turned into
 * Unity-serializable classes. MapData.FromSFFObject parses each string with JsonUtility.
 * JsonUtility cannot read a top-level JSON array, so the build-point, move-path and sprite strings
 * arrive as bare arrays and are first wrapped by their wrapper classes under a field name. The
 * other-buildings and path-collider strings are objects and are parsed as they are.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using TowerDefence.Network;
using UnityEngine;

namespace TowerDefense.Data
{
    /// <summary>
    /// Uses double fields, unlike the Vector2 used elsewhere in this file. JsonUtility fills them
    /// from the keys x and y.
    /// </summary>
    [Serializable]
    public class Vec2
    {
        public double x;
        public double y;
    }
    /// <summary>
    /// The points of one path.
    /// </summary>
    [Serializable]
    public class PathData
    {
        public Vec2[] points;
    }
    /// <summary>
    /// A group of paths. movePath holds one WaysPath for each entry of the server's array.
    /// </summary>
    [Serializable]
    public class WaysPath
    {
        public PathData[] group;
    }

    /// <summary>
    /// Each Vector2 is read from a JSON object with x and y members.
    /// </summary>
    [Serializable]
    public class BuildPoints
    {
        public List<Vector2> points = new List<Vector2>();
    }

    [Serializable]
    public class SpriteData
    {
        public string name;
        public Vector2 position;
        public Vector3 scale;
        public Vector3 rotate;
        public string sortingLayer;
        public int orderInLayer;

        /// <summary>
        /// The optional arguments default sortingLayer to "Default" and orderInLayer to 0.
        /// </summary>
        public SpriteData(string name, Vector2 position, Vector3 scale, Vector3 rotate, string sortingLayer = "Default", int orderInLayer = 0)
        {
            this.name = name;
            this.position = position;
            this.scale = scale;
            this.rotate = rotate;
            this.sortingLayer = sortingLayer;
            this.orderInLayer = orderInLayer;
        }
    }

    /// <summary>
    /// An obstacle given by a type code, a position and a radius.
    /// </summary>
    [Serializable]
    public class MapObstacle
    {
        public int type;
        public Vector2 position;
        public float radius;

        public MapObstacle(int type, Vector2 position, float radius)
        {
            this.type = type;
            this.position = position;
            this.radius = radius;
        }

    }

    /// <summary>
    /// A point array plus a position. It is used both for MapData.pathCollider and for the water
    /// collider in OtherBuildingWrapper.
    /// </summary>
    [Serializable]
    public class PathCollider
    {
        public Vector2 position;
        public Vector2[] points;

        public PathCollider(Vector2 position, Vector2[] points)
        {
            this.points = points;
            this.position = position;
        }
    }

    [Serializable]
    public class BuildPointWrapper
    {
        public BuildPoints[] buildPoints;

        public BuildPointWrapper(BuildPoints[] points)
        {
            this.buildPoints = points;
        }

        public static BuildPointWrapper JsonToObject(String jsonData)
        {
            // Example: an input of [a,b] becomes {"buildPoints":[a,b]}, which FromJson maps onto
            // the buildPoints field. The literal key must match the field name.
            jsonData = "{\"buildPoints\":"+ jsonData + "}";
            return JsonUtility.FromJson<BuildPointWrapper>(jsonData);
        }
    }

    [Serializable]
    public class MovePathWrapper
    {
        public WaysPath[] movePath;

        public MovePathWrapper(WaysPath[] paths)
        {
            this.movePath = paths;
        }

        public static MovePathWrapper JsonToObject(String jsonData)
        {
            // Same wrapping as BuildPointWrapper, with the key movePath. The data nests three
            // deep: path groups, then paths, then points.
            jsonData = "{\"movePath\":" + jsonData + "}";
            return JsonUtility.FromJson<MovePathWrapper>(jsonData);
        }
    }

    [Serializable]
    public class OtherBuildingWrapper
    {
        public BuildPoints[] goldMines;
        public MapObstacle[] obstacles;
        public PathCollider waterPathCollider;

        public OtherBuildingWrapper(BuildPoints[] golds, MapObstacle[] obstacles, PathCollider waterPathCollider)
        {
            this.goldMines = golds;
            this.obstacles = obstacles;
            this.waterPathCollider = waterPathCollider;
        }

        public static OtherBuildingWrapper JsonToObject(String jsonData)
        {
            // The input is already a JSON object whose keys match goldMines, obstacles and
            // waterPathCollider, so it goes to FromJson unwrapped.
            return JsonUtility.FromJson<OtherBuildingWrapper>(jsonData);
        }
    }

    [Serializable]
    public class SpriteDataWrapper
    {
        public SpriteData[] sprites;

        public SpriteDataWrapper(SpriteData[] sprites)
        {
            this.sprites = sprites;
        }

        public static SpriteDataWrapper JsonToObject(String jsonData)
        {
            // Wraps the array under the key sprites. This is used for both the backgrounds and the
            // decorators strings.
            jsonData = "{\"sprites\":" + jsonData + "}";
            return JsonUtility.FromJson<SpriteDataWrapper>(jsonData);
        }
    }

    public class MapData : BaseData
	{
	    public BuildPointWrapper buildPoints;
	    public OtherBuildingWrapper otherBuildings;
	    public MovePathWrapper movePaths;
	    public PathCollider pathCollider;
	    public SpriteDataWrapper mapBackground;
	    public SpriteDataWrapper decorator;

		public MapData (ISFSObject data) : base (data) {}

		/// <summary>
		/// Each field reads its own key, so the order of these calls does not matter.
		/// </summary>
		public override void FromSFFObject (ISFSObject obj)
		{
		    buildPoints = BuildPointWrapper.JsonToObject(obj.GetUtfString(ParamId.buildPoints));
		    otherBuildings =
		        OtherBuildingWrapper.JsonToObject(obj.GetUtfString(ParamId.otherBuildings));
		    movePaths = MovePathWrapper.JsonToObject(obj.GetUtfString(ParamId.movePaths));
		    // Parsed directly as a PathCollider, so this string must be a JSON object rather than
		    // an array.
		    pathCollider =
		        JsonUtility.FromJson<PathCollider>(obj.GetUtfString(ParamId.pathCollider));
		    mapBackground =
		        SpriteDataWrapper.JsonToObject(obj.GetUtfString(ParamId.backgrounds));
		    decorator = SpriteDataWrapper.JsonToObject(obj.GetUtfString(ParamId.decorators));
		}

		public override ISFSObject ToSFSObject()
		{
			throw new NotImplementedException();
		}
	}
}
