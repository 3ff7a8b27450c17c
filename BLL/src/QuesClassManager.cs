/*
 * Returns the question classes that QuesClassService reads, passing them to callers unchanged.
 */
using System.Collections.Generic;
using Models;
using TDAL;

namespace BLL
{
    public class QuesClassManager
    {
        public List<QuesClass> GetQClassList()
        {
            return new QuesClassService().getAllQuesClassXmlList();
        }
    }
}
