namespace TDAL
{
    public class CreateDataTabel
    {
        /// <summary>
        /// Stores the question file of the class in the datafile table.
        /// </summary>
        public int CreateOperation(string qClass)
        {
            return DataFileService.XmlSingleFile2Data(QuesClassService.GetQuesClassInfoByClass(qClass).qNumCode, 0);
        }
    }
}
