using DrawingControlFinal;
using System;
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
            base.GetObjectsFromInstance(this);

        }

        /// <summary>
        /// Method to return custom form.
        /// </summary>

        protected override CollectionForm CreateCollectionForm()
        {

            CollectionForm baseForm = base.CreateCollectionForm();

            // Without the control box the title-bar close button is gone, so the form's own
            // buttons are the way out.
            baseForm.ControlBox = false; //Removes iconBox

            baseForm.FormBorderStyle = FormBorderStyle.SizableToolWindow; //Remove Maximum && Minimize Icon

            return baseForm;
        }




        /// <summary>
        /// Rejects cancelling while a CustomIcon shape tool has no icon.
        /// </summary>
        protected override void CancelChanges()
        {
            //Checking nulls for each valid CustomShape inside of Shapetool, and rejects Changes acordingly.

            var control = (DrawingToolControl)Context.Instance;

            // The check reads the live ShapeTools of the edited control, so the index in the
            // message is the tool's position in that collection.
            for (int i = 0; i < control.ShapeTools.Count; i++)
            {


                if (control.ShapeTools[i].ShapeType == typeof(CustomIcon))
                {

                    // Throwing from CancelChanges stops the cancel and surfaces the message,
                    // leaving the editor open until an icon is set.
                    if (control.ShapeTools[i].ShapeIcon == null)
                    {
                        //Reject changes and warn User.
                        throw new ArgumentException(string.Format("There is currently no Shape Icon specificed for Member:[{0}] {1}.", i, control.ShapeTools[i].ToolName));
                    }


                }
            }

          
        }




    }
}
