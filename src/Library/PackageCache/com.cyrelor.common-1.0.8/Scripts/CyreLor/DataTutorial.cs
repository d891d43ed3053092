/*
 * Tracks tutorial progress with three values: Step, the live index into the reference's steps;
 * Amount, the number of actions done in the current step; and StepToSave, the checkpoint that is
 * written out. IncrementAmount moves to the next step once Amount reaches the step's Count, and
 * IncrementStep raises TutorialCompleted to the UI when Step passes the last step. A step's
 * StepToSave of -1 means save the new Step itself; any other value sets that checkpoint. Loading
 * restores Step from the saved checkpoint, so progress after it is replayed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class DataTutorial : Data
    {
        public long StepToSave { get; set; }
        public long Step { get; set; }
        public long Amount { get; set; }

        /// <summary>
        /// Needs a step at the current Step, because CurrentStep.Count is read on a null result
        /// otherwise. With Count 3 and Amount 2 the amount reaches 3, so IncrementStep resets it
        /// and sends. Either way Send runs once.
        /// </summary>
        public void IncrementAmount()
        {
            this.Amount++;
            if (this.Amount >= this.CurrentStep.Count)
            {
                this.IncrementStep();
                return;
            }
            this.Send();
        }

        /// <summary>
        /// Does nothing when there is no step at Step - 1. Moving from 5 to 4 saves 4 if step 4's
        /// StepToSave is -1, or saves that value, e.g. 2.
        /// </summary>
        public void DecrementStep()
        {
            if (this.PreviousStep == null)
            {
                return;
            }
            var stepToSave = this.PreviousStep.StepToSave;
            this.Step--;
            this.StepToSave = stepToSave == -1 ? this.Step : stepToSave;
            this.Amount = 0;
            this.Send();
        }

        /// <summary>
        /// Reads StepToSave from the step being left, before Step moves. Leaving step 3 with -1
        /// saves 4; leaving it with 1 saves 1.
        /// </summary>
        public void IncrementStep()
        {
            var stepToSave = this.CurrentStep.StepToSave;
            this.Step++;
            this.StepToSave = stepToSave == -1 ? this.Step : stepToSave;
            Debug.LogFormat("INCREMENTED {0}", this.Step);
            this.Amount = 0;
            this.Send();
            if (this.IsCompleted)
            {
                ExtensionsBase.Reaction(StaticType.UI, Message.TutorialCompleted);
            }
        }

        /// <summary>
        /// The setter ignores the assigned value, so any assignment, even false, jumps to the end.
        /// It does not raise TutorialCompleted.
        /// </summary>
        public bool IsCompleted
        {
            get
            {
                return this.Step >= this.Reference.Steps.Items.Count;
            }
            set
            {
                if (this.Step < this.Reference.Steps.Items.Count)
                {
                    this.Step = this.Reference.Steps.Items.Count;
                    this.StepToSave = this.Step;
                    this.Send();
                }
            }
        }
        /// <summary>
        /// Returns null when no step is defined at this level, e.g. once the tutorial is completed.
        /// </summary>
        public ReferenceTutorialStep CurrentStep
        {
            get
            {
                ReferenceTutorialStep step;
                if (this.Reference.Steps.ItemsByLevel.TryGetValue(this.Step, out step))
                {
                    return step;
                }
                return null;
            }
        }

        public ReferenceTutorialStep PreviousStep
        {
            get
            {
                ReferenceTutorialStep step;
                if (this.Reference.Steps.ItemsByLevel.TryGetValue(this.Step - 1, out step))
                {
                    return step;
                }
                return null;
            }
        }

        /// <summary>
        /// Unlike CurrentStep and PreviousStep, this has no TryGetValue fallback to null.
        /// </summary>
        public ReferenceTutorialStep NextStep
        {
            get
            {
                return this.Reference.Steps.ItemsByLevel[this.Step + 1];
            }
        }

        #region REFERENCE
        public ReferenceTutorial Reference
        {
            get
            {
                return (ReferenceTutorial)base.Reference;
            }
        }
        #endregion
        #region CONSTRUCT
        public DataTutorial(Dictionary<string, object> data) : base(data)
        {
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            this.StepToSave = data.Extract<long>("step");
            // Step resumes from the saved checkpoint, not from the step the player last reached.
            this.Step = this.StepToSave;
            this.Amount = data.Extract<long>("amount");
        }

        public DataTutorial(string id, IReference reference) : base(id, reference)
        {
        }

        public override Dictionary<string, object> Serialize()
        {
            var serialize = base.Serialize();
            // The checkpoint, not the live Step, is stored under "step".
            serialize["step"] = this.StepToSave;
            serialize["amount"] = this.Amount;
            return serialize;
        }
        #endregion
    }
}
