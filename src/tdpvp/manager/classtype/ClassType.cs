/*
 * Serializable record for a class type. Its hero, tower, minion and map ids arrive as JSON array
 * strings, and each parse method turns one string into the matching int list.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System;
using Sfs2X.Entities.Data;

namespace tdpvp.manager.classtype {
    [Serializable]
    public class ClassType {
        public int classType;
        public String name;
        public String heroTypes;
        public String towerTypes;
        public String minionTypes;
        public String maps;
        public String image;
        public List<int> heroTypeList;
        public List<int> towerTypeList;
        public List<int> mapList;
        public List<int> minionTypeList;
        /// <summary>
        /// The lists start empty so the parse methods can append without null checks.
        /// </summary>
        public ClassType() {
            heroTypeList = new List<int>();
            towerTypeList = new List<int>();
            mapList = new List<int>();
            minionTypeList = new List<int>();
        }
        public void parseHeroTypes() {
            // For heroTypes "[3,7]" the list gains 3 and 7. Calling the method again appends the
            // ids a second time, because the list is never cleared.
            ISFSArray arr = SFSArray.NewFromJsonData(heroTypes);
            for(int i = 0; i < arr.Size(); i++) {
                heroTypeList.Add(arr.GetInt(i));
            }
        }
        public void parseTowerTypes() {
            ISFSArray arr = SFSArray.NewFromJsonData(towerTypes);
            for(int i = 0; i < arr.Size(); i++) {
                towerTypeList.Add(arr.GetInt(i));
            }
        }
        public void parseMaps() {
            ISFSArray arr = SFSArray.NewFromJsonData(maps);
            for(int i = 0; i < arr.Size(); i++) {
                mapList.Add(arr.GetInt(i));
            }
        }
        public void parseMinions() {
            ISFSArray arr = SFSArray.NewFromJsonData(minionTypes);
            for(int i = 0; i < arr.Size(); i++) {
                minionTypeList.Add(arr.GetInt(i));
            }
        }
    }
}
