using DrawingControlFinal;
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;


namespace DrawingControl
{
    public class CustomCollectionEditor : CollectionEditor
    {


        public CustomCollectionEditor(Type type)
          : base(type)
        {

            // The returned list is not kept.
            IList col = base.GetObjectsFromInstance(this);

        }

        /// <summary>
        /// Method to return custom form.
        /// </summary>

        protected override CollectionForm CreateCollectionForm()
        {

            Form baseForm = base.CreateCollectionForm();

            // Without the control box the title-bar close button is gone, so the form's own
            // buttons are the way out.
            baseForm.ControlBox = false; //Removes iconBox

            baseForm.FormBorderStyle = FormBorderStyle.SizableToolWindow; //Remove Maximum && Minimize Icon

            // The cast holds because the base editor builds its form as a CollectionForm.
            return (CollectionForm)baseForm;
        }




        /// <summary>
        /// Rejects cancelling while a CustomIcon shape tool has no icon.
        /// </summary>
        protected override void CancelChanges()
        {
            //Checking nulls for each valid CustomShape inside of Shapetool, and rejects Changes acordingly.

            var temp = (DrawingToolControl)Context.Instance;

            // The check reads the live ShapeTools of the edited control, so the index in the
            // message is the tool's position in that collection.
            for (int i = 0; i < ((DrawingToolControl)Context.Instance).ShapeTools.Count; i++)
            {


                if ((((DrawingToolControl)Context.Instance).ShapeTools[i].ShapeType) == typeof(CustomIcon))
                {

                    // Throwing from CancelChanges stops the cancel and surfaces the message,
                    // leaving the editor open until an icon is set.
                    if (((DrawingToolControl)Context.Instance).ShapeTools[i].ShapeIcon == null)
                    {
                        //Reject changes and warn User.
                        throw new ArgumentException(string.Format("There is currently no Shape Icon specificed for Member:[{0}] {1}.", i, ((DrawingToolControl)Context.Instance).ShapeTools[i].ToolName));
                    }


                }
            }

          
        }




    }
}
