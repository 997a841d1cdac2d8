/*
 * Concrete treatment record that adds nothing to its inherited fields.
 */
namespace Jalrino.AdCalV2.Db
{
    public class TreatmentRow : TreatmentRow_Base
    {
        public TreatmentRow() : base()
        {
        }
    }
}
