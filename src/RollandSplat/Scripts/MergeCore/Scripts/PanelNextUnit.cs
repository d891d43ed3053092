/*
 * Shows the current merge unit's icon, the next unit's hidden icon with its level label, and a
 * progress slider, and keeps them in step with the unit data. Start fetches the merge unit data,
 * subscribes OnChangeUnits to its collection-change event and renders once; OnDestroy removes that
 * subscription. Each render reads CurrentUnit and hides the images for whatever is missing. The
 * slider value comes from Progress, which weighs item amounts on the current level and every lower
 * level.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI.MERGE
{
    public class PanelNextUnit : UIBase
    {
        [SerializeField] UnityEngine.UI.Image currentUnit;
        [SerializeField] UnityEngine.UI.Image nextUnit;
        [SerializeField] TextMeshProUGUI      level;
        [SerializeField] Slider               progress; 
        
        private DataUnitsMerge dataUnits;
        
        private void Start()
        {    
            dataUnits = ReferenceType.Units.GetDatas<DataUnitsMerge>();
            
            if ( dataUnits != null )
            {
                dataUnits.OnChangedCollection += this.OnChangeUnits;
                // Rendering once here shows the present state without waiting for the first change
                // event.
                this.OnChangeUnits();
            }
        }
        
        private void OnDestroy()
        {
            if ( dataUnits != null )
                dataUnits.OnChangedCollection -= this.OnChangeUnits;
        }
        
        private void OnChangeUnits()
        {
            DataUnitMerge dataUnit = dataUnits.CurrentUnit;
            
            currentUnit.gameObject.SetActive( dataUnit != null );
            nextUnit.gameObject.SetActive( dataUnit != null );
            
            // Set before the early returns so the slider still updates: Progress gives 0 when
            // there is no unit and 1 when there is no next unit.
            this.progress.value = this.Progress;
            
            if ( dataUnit == null )
                return;
            
            currentUnit.sprite = this.ResourcesLoader.Load<Sprite>( dataUnit.Reference.IconSlot );
            
            // Overrides the activation above, so a unit at the end of the chain shows only its own
            // icon.
            nextUnit.gameObject.SetActive( dataUnit.NextUnit != null );
            
            if ( dataUnit.NextUnit == null )
                return;
            
            
            nextUnit.sprite = this.ResourcesLoader.Load<Sprite>( dataUnit.NextUnit.Reference.IconHidden );
            level.text = "c_lv".Translate() + dataUnit.NextUnit.Reference.Level;
        }
        
        private float Progress
        {
            get
            {
                DataUnitMerge dataUnit = dataUnits.CurrentUnit;
                
                if ( dataUnit == null )
                    return 0;
                
                if ( dataUnit.NextUnit == null )
                    return 1;
                
                long levelFind = dataUnit.Reference.Level;
                float multiplyer = 0.5f;
                float result = 0;
                
                // Weights halve per level going down: 0.5 for the current level, 0.25 below it,
                // and so on. For example, at level 2 with amounts 1 on level 2 and 2 on level 1,
                // the result is 1×0.5 + 2×0.25 = 1.0.
                for ( long level = levelFind; level > 0; level-- )
                {
                    DataUnitMerge find = null;
                    dataUnits.ItemsByLevel.TryGetValue( level, out find );
                    result += find.Amount * multiplyer;
                    multiplyer /= 2;
                }
                
                return result;
            }
        }
    }
}
