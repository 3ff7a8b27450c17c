/*
 * Sends marks on questions to the data layer by question class and number, adding or deleting them
 * from a paper's current question, and lists all marked questions after filling the shared class
 * list if it is still null.
 */
using Models;
using TDAL;
using System.Collections.Generic;


namespace BLL
{
    public class SignQuesManager
    {
        public static List<SignQuesSim> getAllSignQuess()
        {

            // Loads the class list into CommonData only while it is null, so later calls reuse it.
            if (CommonData.AllQClassList == null)
            {
                QuesClassManager objQuesClassManager = new QuesClassManager();
                CommonData.AllQClassList = objQuesClassManager.GetQClassList();
            }



            return TDAL.QuesClassService.getAllSignQuess();






        }

        public static void SaveSignByClass(CurPaper objCurPaper)
        {
            // The question number is passed on as its string form.
            SaveSignByClass(
            objCurPaper.qClass, objCurPaper.qNo.ToString(), objCurPaper.uSign);
        }

        public static void SaveSignByClass(string qclass, string qNo, bool uSign)
        {
            // True adds the mark, false deletes it.
            if (uSign)
            {
                AddSignByClass(qclass, qNo);
            }
            else
            {
                DelSignByClass(qclass, qNo);
            }
           
        }


        public static void AddSignByClass(string qclass, string qNo)
        {
            TDAL.QuesClassService.AddSignByClass(qclass, qNo);
        }

        public static void DelSignByClass(string qClass, string qNo)
        {
            TDAL.QuesClassService.DelSignByClass(qClass, qNo);
        }

    }
}
