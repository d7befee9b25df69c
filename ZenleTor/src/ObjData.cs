/*
 * Carries the XY points and distribution name that ObjectiveFunction reads; the parameterless
 * constructor leaves dataXYList null.
 */
using System.Collections.Generic;
using DorvoTec;

namespace ZenleTor
{
    class ObjData
    {
        public List<DataXY> dataXYList;
		public string option = "";
        public ObjData(List<DataXY> _dataXYList, string _option)
        {
            dataXYList = _dataXYList;
			option =_option;
		}
        public ObjData()
        {
        }
    }
}
