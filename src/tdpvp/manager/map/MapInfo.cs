/*
 * Holds one map's settings, with paths, build slots, other buildings and waves kept as JSON text
 * until parse decodes them into point tables and object lists. Path points are keyed by outer
 * entry index times GROUP_MULTIPLY plus group index, so one entry's groups occupy a run of keys.
 * findGroupIndex, findNearbyGroupIndex and getListPaths walk those keys upward from zero and stop
 * at the first missing one. parse must run before any lookup, because paths, builds and enemyWaves
 * are filled there. Wave, SubWave and MapObstacle each fill themselves from one SFSObject taken
 * from the parsed arrays.
 */
using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;
using tdpvp.util;

namespace tdpvp.manager.map
{
    [Serializable]
    public class MapInfo
    {
        public int mapId;
        public string mapName;
        public int mode;
        public int mapChapter;
        public int mapLevel;
        public string movePaths;
        public string buildPoints;
        public string otherBuildings;
        public int soliderLiveLimit;
        public int hp;
        public int coin;
        public int unlockMinion;
        public string waveData;

        public string pathCollider;
        public string backgrounds;
        public string decorators;

        /// <summary>
        /// Keys are outer entry index * GROUP_MULTIPLY + group index within that entry, so entry 1,
        /// group 2 is key 102. Each value is that group's points in file order.
        /// </summary>
        public Dictionary<int, Vector2[]> paths;
        /// <summary>
        /// Keyed 0, 1, 2... by position in the buildPoints array; getBuildPoint looks these keys up
        /// by player order.
        /// </summary>
        public Dictionary<int, Vector2[]> builds;
        public Dictionary<int, Vector2[]> goldMines;

        /// <summary>
        /// Stays null when otherBuildings has no obstacles key.
        /// </summary>
        public List<MapObstacle> obstacles = null;

        public List<Wave> enemyWaves;

        /// <summary>
        /// Used by parsePaths and by the group lookups, so changing it after parse makes those
        /// lookups miss the stored keys.
        /// </summary>
        public static int GROUP_MULTIPLY = 100;

        /// <summary>
        /// Overwrites paths, builds, goldMines and enemyWaves; obstacles is overwritten only when
        /// its key is present.
        /// </summary>
        public void parse()
        {
            parsePaths();
            parseBuildPoints();
            parseOtherBuildings();
            parseEnemyWaves();
        }

        void parsePaths()
        {
            paths = new Dictionary<int, Vector2[]>();

            ISFSArray pathsArr = SFSArray.NewFromJsonData(movePaths);
            for (int i=0; i< pathsArr.Size(); i++)
            {
                ISFSObject pathObj = pathsArr.GetSFSObject(i);
                ISFSArray groupArr = pathObj.GetSFSArray("group");
                for (int j = 0; j < groupArr.Size(); j++)
                {
                    ISFSObject groupObj = groupArr.GetSFSObject(j);
                    ISFSArray pointArr = groupObj.GetSFSArray("points");
                    Vector2[] groupPath = new Vector2[pointArr.Size()];
                    for (int k = 0; k < pointArr.Size(); k++)
                    {
                        ISFSObject point = pointArr.GetSFSObject(k);
                        groupPath[k] = new Vector2();
                        groupPath[k].x = point.GetFloat("x");
                        groupPath[k].y = point.GetFloat("y");
                    }

                    // The group index must stay below GROUP_MULTIPLY. With 100, group 100 of entry
                    // 0 would get key 100, which is already the key of entry 1 group 0, and
                    // Dictionary.Add throws on the duplicate.
                    paths.Add(i * GROUP_MULTIPLY + j, groupPath);
                }
            }
        }

        void parseBuildPoints()
        {
            ISFSArray pointsArr = SFSArray.NewFromJsonData(buildPoints);
            builds = parseArrayPosition(pointsArr);
        }

        void parseOtherBuildings()
        {
            ISFSObject obj = SFSObject.NewFromJsonData(otherBuildings);
            ISFSArray goldMinesArr = obj.GetSFSArray("goldMines");
            goldMines = parseArrayPosition(goldMinesArr);

            // Obstacles are optional; without the key the obstacles field keeps whatever it held
            // before.
            if (obj.ContainsKey("obstacles"))
            {
                obstacles = parseObstacles(obj.GetSFSArray("obstacles"));
            }
        }

        List<MapObstacle> parseObstacles (ISFSArray array)
        {
            List<MapObstacle> list = new List<MapObstacle>();

            for (int i = 0; i < array.Size(); i++)
            {
                MapObstacle ob = new MapObstacle();
                ob.fromSFSObject(array.GetSFSObject(i));
                list.Add(ob);
            }

            return list;
        }

        /// <summary>
        /// Turns each element's points array into one Vector2 array, keyed by the element's
        /// position so keys run from 0 to count - 1.
        /// </summary>
        Dictionary<int, Vector2[]> parseArrayPosition(ISFSArray array)
        {
            Dictionary<int, Vector2[]> dic = new Dictionary<int, Vector2[]>();

            for (int i = 0; i < array.Size(); i++)
            {
                ISFSObject gr = array.GetSFSObject(i);
                ISFSArray points = gr.GetSFSArray("points");
                Vector2[] buildPoints = new Vector2[points.Size()];

                for (int j = 0; j < points.Size(); j++)
                {
                    ISFSObject point = points.GetSFSObject(j);
                    buildPoints[j] = new Vector2(point.GetFloat("x"), point.GetFloat("y"));
                }

                dic.Add(i, buildPoints);
            }

            return dic;
        }

        /// <summary>
        /// Wave order follows the waveData array.
        /// </summary>
        void parseEnemyWaves()
        {
            enemyWaves = new List<Wave>();

            ISFSArray waveArr = SFSArray.NewFromJsonData(waveData);

            for (int i=0; i< waveArr.Size(); i++)
            {
                Wave wave = new Wave();
                wave.fromSFSObject(waveArr.GetSFSObject(i));
                enemyWaves.Add(wave);
            }
        }

        /// <summary>
        /// Checks the player's build slots in array order and returns the first stored point that
        /// fuzzy-matches, as the same instance rather than a copy. Returns null when playerOrder
        /// has no slots or nothing matches.
        /// </summary>
        public Vector2 getBuildPoint(Vector2 fuzzyPoint, int playerOrder)
        {
            if (builds.ContainsKey(playerOrder))
            {
                Vector2[] points = builds[playerOrder];
                for (int i = 0, l = points.Length; i < l; i++)
                {
                    if (fuzzyPoint.fuzzyEqual(points[i]))
                    {
                        return points[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Scans every point of every group of every entry and copies the closest into a new
        /// Vector2, so callers may change the result without touching paths. On a tie the first
        /// point found is kept; with empty paths the result is a Vector2 that was never set.
        /// </summary>
        public Vector2 getNearstPointOnGroup(Vector2 pos)
        {
            Vector2 nearest = new Vector2();
            float minSqrDis = float.MaxValue;
            foreach (KeyValuePair<int, Vector2[]> pair in paths)
            {
                foreach (Vector2 point in pair.Value)
                {
                    if (point.sqrDistance(pos) < minSqrDis)
                    {
                        nearest.set(point);
                        minSqrDis = point.sqrDistance(pos);
                    }
                }
            }
            return nearest;
        }

        /**
         * find path group index at given pos
         * path group specify a set of path point available from current position
         */
        public int findGroupIndex(Vector2 pos)
        {
            // Only group 0 of each entry is checked, probing keys 0, 100, 200... until one is
            // missing. If the closest such point lies in key 200, the result is entry 2; when
            // paths has no key 0 the result is 0.
            int groupIndex = 0;
            Vector2[] groupPath;
            float minSqrDis = float.MaxValue;
            int res = 0;
            while (paths.ContainsKey(groupIndex * GROUP_MULTIPLY))
            {
                groupPath = paths[groupIndex * GROUP_MULTIPLY];
                foreach (Vector2 path in groupPath)
                {
                    if (path.sqrDistance(pos) < minSqrDis)
                    {
                        minSqrDis = path.sqrDistance(pos);
                        res = groupIndex;
                    }
                }
                groupIndex++;
            }

            return res;
        }

        public List<int> findNearbyGroupIndex(Vector2 pos)
        {
            int groupIndex = 0;
            Vector2[] groupPath;
            float minSqrDis;
            List<int> rs = new List<int>();
            while (paths.ContainsKey(groupIndex * GROUP_MULTIPLY))
            {
                // Reset for each entry so that each entry is judged by its own closest point in
                // group 0.
                minSqrDis = float.MaxValue;
                groupPath = paths[groupIndex * GROUP_MULTIPLY];
                foreach (Vector2 path in groupPath)
                {
                    if (path.sqrDistance(pos) < minSqrDis)
                    {
                        minSqrDis = path.sqrDistance(pos);
                    }
                }

                // A squared distance up to 1 means a distance up to 1: a closest point 0.9 away
                // (0.81) qualifies, while one 1.1 away (1.21) does not.
                if (minSqrDis <= 1)
                {
                    rs.Add(groupIndex);
                }
                groupIndex++;
            }

            // Falls back to the single nearest entry, so the returned list is never empty.
            if (rs.Count == 0)
            {
                rs.Add(findGroupIndex(pos));
            }

            return rs;
        }

        public List<Vector2[]> getListPaths(int groupIndex)
        {
            List<Vector2[]> rs = new List<Vector2[]>();
            int index = 0;
            // Collects the entry's groups in order, starting at key groupIndex * GROUP_MULTIPLY
            // and stopping at the first gap. An unknown entry gives an empty list, and the arrays
            // returned are the stored ones, not copies.
            while (paths.ContainsKey(groupIndex * GROUP_MULTIPLY + index))
            {
                rs.Add(paths[groupIndex * GROUP_MULTIPLY + index]);
                index++;
            }

            return rs;
        }

        [Serializable]
        public class Wave
        {
            public float delay;
            public List<SubWave> subWaves;

            public Wave()
            {

            }

            /// <summary>
            /// Replaces subWaves with a new list built from the subWaves key, in array order.
            /// </summary>
            public void fromSFSObject(ISFSObject obj)
            {
                delay = obj.GetFloat("delay");
                subWaves = new List<SubWave>();

                ISFSArray subwavesArr = obj.GetSFSArray("subWaves");
                for (int i=0; i< subwavesArr.Size(); i++)
                {
                    SubWave wave = new SubWave();
                    wave.fromSFSObject(subwavesArr.GetSFSObject(i));
                    subWaves.Add(wave);
                }
            }
        }

        [Serializable]
        public class SubWave
        {
            public int soliderSpecId;
            public int amount;
            public float startDelay;
            public float spawnDelay;
            public int pathGroupId;

            public Vector2 position = new Vector2();
            public int level;

            public SubWave()
            {

            }

            /// <summary>
            /// Some JSON keys differ from the field names: specId fills soliderSpecId and pathId
            /// fills pathGroupId. x and y are read from the top level and written into the existing
            /// position object.
            /// </summary>
            public void fromSFSObject(ISFSObject obj)
            {
                soliderSpecId = obj.GetInt("specId");
                amount = obj.GetInt("amount");
                startDelay = obj.GetFloat("startDelay");
                spawnDelay = obj.GetFloat("spawnDelay");
                pathGroupId = obj.GetInt("pathId");

                position.x = obj.GetFloat("x");
                position.y = obj.GetFloat("y");
                level = obj.GetInt("level");
            }
        }

        [Serializable]
        public class MapObstacle
        {
            public int type;
            public Vector2 position;
            public float radius;
            public MapObstacle()
            {

            }

            /// <summary>
            /// Unlike SubWave, the coordinates come from a nested position object, and position is
            /// replaced by a new Vector2 on each call.
            /// </summary>
            public void fromSFSObject(ISFSObject obj)
            {
                type = obj.GetInt("type");
                ISFSObject posObj = obj.GetSFSObject("position"); 
                position = new Vector2(posObj.GetFloat("x"), posObj.GetFloat("y"));
                radius = obj.GetFloat("radius");
            }
        }
    }
}
