/*
 * Event arguments carrying a name, a place and an age, set through the three-argument constructor
 * or the read-write properties.
 */
using System;

namespace RenvaZo
{
    public class PassValuesEventArgs : EventArgs
    {
        /// <summary>
        /// Fields stay null, null and 0 until set.
        /// </summary>
        private string _name;
        private string _place;
        private int _age;
        public PassValuesEventArgs()
        {

        }
        public PassValuesEventArgs(object obj)
        {

        }
        public PassValuesEventArgs(string refName, string refPlace, int refAge)
        {
            _name = refName;
            _place = refPlace;
            _age = refAge;
        }
        public string Name{set { _name = value; } get { return _name; } }
        public string Place{set { _place = value; } get { return _place; } }
        public int Age{set { _age = value; } get { return _age; } }
    }
}
