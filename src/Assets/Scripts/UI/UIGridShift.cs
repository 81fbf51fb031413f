/*
 * Pages a UIGrid sideways one cell at a time. index is the first visible cell, and visible is how
 * many cells fit. Each shift moves this transform by one scaled cell width, then InitializeArrows
 * greys whichever direction is blocked. LockShift blocks all shifting and greys both arrows;
 * unlocking recomputes them.
 */
using System;
using UnityEngine;

public class UIGridShift : MonoBehaviour
{

    public UIGrid grid;
    public int visible = 5;
    public UISprite arrowLeft;
    public UISprite arrowRight;
    public int index;
    private bool m_locked;

    public Boolean LockShift
    {
        get
        {
            return m_locked;
        }

        set
        {
            m_locked = value;
            if (m_locked)
            {
                this.DisableArrows();
            }
            else
            {
                this.InitializeArrows();
            }
        }
    }

    public void UpdateIndex(int pIndex)
    {
        if(!m_locked)
        {
            // visible/2 is integer division before the cast: visible 5 and pIndex 7 give 7 − 2 =
            // 5. This changes only index and the arrows, not the transform's position.
            index = pIndex - Mathf.FloorToInt((float)(visible/2));
            // With index as the upper bound, this only raises negatives to 0: pIndex 1 gives −1,
            // which becomes 0.
            index = Mathf.Clamp(index, 0, index);

            this.InitializeArrows();
		}
    }

    public bool CanShiftLeft()
    {
        if (!m_locked && grid != null)
        {
            int numChild = grid.transform.GetActiveChildCount();
            // With 8 active children and visible 5, shifting stops at index 3, showing children 3
            // to 7.
            return this.index < numChild - visible;
        }

        return false;
    }

    public bool CanShiftRight()
    {
        if (!m_locked)
        {
            return this.index > 0;
        }
        return false;
    }
    
    public void Reset()
    {
    	// Steps back to index 0 one cell at a time, moving the transform each step. When locked,
    	// CanShiftRight is false and nothing moves.
    	while(CanShiftRight())
    		ShiftRight();
    }

    public void ShiftLeft()
    {
        if (!this.CanShiftLeft())
        {
            return;
        }

        this.index++;
        transform.localPosition += new Vector3(-this.grid.cellWidth * this.grid.transform.localScale.x, 0f, 0f);
        this.InitializeArrows();
    }

	public void DisableArrows()
	{
		Lock(arrowRight, true);
		Lock(arrowLeft, true);
	}
	
    public void ShiftRight()
    {
        if (!this.CanShiftRight())
        {
            return;
        }

        this.index--;
        transform.localPosition += new Vector3(this.grid.cellWidth * this.grid.transform.localScale.x, 0f, 0f);
        this.InitializeArrows();
    }

    public void InitializeArrows()
    {
        if (!m_locked)
        {
            // arrowRight follows CanShiftLeft, and arrowLeft follows CanShiftRight.
            Lock(arrowRight, !this.CanShiftLeft());
            Lock(arrowLeft, !this.CanShiftRight());
        }
    }
    
    /// <summary>
    /// Sprite colour records the state: white is enabled and gray is locked. A sprite of any other
    /// colour is left untouched. The sprite's parent needs a Collider and a UIButton.
    /// </summary>
    public void Lock(UISprite sprite, bool locked)
	{
		if(locked)
		{
			//ignore if already locked
            if (sprite.color == Color.white)
            {
                //disable
                sprite.transform.parent.GetComponent<Collider>().enabled = false;

                UIButton b = sprite.transform.parent.gameObject.GetComponent<UIButton>();
                // Setting the button to Normal keeps a disabled arrow from staying in its hover or
                // pressed tint.
                b.state = UIButtonColor.State.Normal;

                sprite.color = Color.gray;
            }
		}
		//unlocking
		else
		{
            if (sprite.color == Color.gray)
			{
				sprite.transform.parent.GetComponent<Collider>().enabled = true;
				sprite.color = Color.white;
			}
		}
	}

	
}
