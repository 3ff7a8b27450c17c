using System.Reflection;
using Models;
using TDAL;

namespace BLL
{
    public class SysSubjectManager
    {
        /// <summary>
        /// Each property read by its own name from the settings file; defaults stay where a
        /// setting is absent.
        /// </summary>
        public SysSubject GetSysSubjectInfo()
        {
            SysSubject subject = new SysSubject();
            foreach (PropertyInfo p in typeof(SysSubject).GetProperties())
            {
                string value = SysParaService.GetSysValue(p.Name);
                if (value != "") p.SetValue(subject, value);
            }
            return subject;
        }
    }
}
