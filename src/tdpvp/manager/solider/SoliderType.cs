/*
 * Serializable record linking a soldier type number to a class name, category and image.
 */
using System;

namespace tdpvp.manager.solider
{
    [Serializable]
    public class SoliderType
    {
        public int soliderType;
        public string className;
        public int category;
        public string image;

        public SoliderType()
        {
        }
    }

}
