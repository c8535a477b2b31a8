/*
 * Holds a longitude and latitude pair as two settable doubles.
 */
using UnityEngine;

namespace FyberPlugin
{
	public class Location
	{
	    public double Long
	    {
            get;
            set;
	    }

        public double Lat
        {
            get;
            set;
        }
    }
}
