/*
 * Tracks touch and mouse input for a level and passes each contact to subclass hooks for start,
 * drag, release and cancel. Each call to Process updates active contacts, registers new ones and
 * retires finished ones, keeping them in a dictionary keyed by finger id, or 0 for the mouse.
 * Positions go from screen pixels to canvas-local coordinates centred on 0, and then through GetX
 * and GetY to level units scaled by LevelView.LEVEL_POSITION_RADIUS. Subclasses decide through
 * inputBlocked when new contacts may start.
 */
using System.Collections.Generic;
using UnityEngine;
using CalveNor.TalviDex.TapMatch.Levels.Model;

namespace CalveNor.TalviDex.TapMatch.Levels.View
{
    abstract internal class LevelTouchHandler
    {
        /// <summary>
        /// Offset subtracted before scaling in GetX and GetY; only x and y are used.
        /// </summary>
        private protected static readonly Vector3 LEVEL_CENTER = new Vector3(1000, 2000, 1);

        private protected LevelView levelView { get; private set; }
        /// <summary>
        /// Read through levelView on each access, so it follows whatever level the view holds.
        /// </summary>
        private protected Level level { get { return levelView.level; } }

        // ==============================
        // ========== TOUCHES ===========
        // ==============================

        private protected float GetX(Vector3 position)
        {
            // Worked example: a position.x of 1000 + 2 × radius gives 2, and a position.x of 1000
            // gives 0.
            return (position.x - LEVEL_CENTER.x) / LevelView.LEVEL_POSITION_RADIUS;
        }

        private protected float GetY(Vector3 position)
        {
            return (position.y - LEVEL_CENTER.y) / LevelView.LEVEL_POSITION_RADIUS;
        }

        /// <summary>
        /// Holds one contact: startPosition is in screen pixels, localPosition is canvas-local, x
        /// and y are level units, previousX and previousY are the last values UpdateTouchXY
        /// reported, and createdTiles collects the tiles already handled during this contact.
        /// </summary>
        internal class Touch
        {
            internal Vector2 startPosition;
            internal Vector2 delta;
            internal Tile tile;
            internal float startX, startY, x, y, previousX, previousY;
            internal HashSet<Tile> createdTiles;
            internal Vector3 clickOffset, localPosition;
        }

        private Dictionary<int, Touch> touches = new Dictionary<int, Touch>(); // int -> finger_id

        internal void Process()
        {
            if (Input.touchSupported)
            {
                if (Input.touchCount > 0)
                {
                    // First pass: a tracked finger is re-positioned only if its id is still
                    // present, and OnDragged fires only when UpdateTouchXY reports movement.
                    foreach (var pair in touches)
                    {
                        Touch touch = pair.Value;

                        for (int j = 0; j < Input.touchCount; j++)
                        {
                            if (Input.GetTouch(j).fingerId == pair.Key)
                            {
                                touch.localPosition = GetLevelPositionFromScreenPosition(Input.GetTouch(j).position);
                            }
                        }

                        if (UpdateTouchXY(touch))
                        {
                            OnDragged(touch);
                        }
                    }

                    int i = 0;

                    // No new contact is registered once three are tracked; extra fingers are
                    // ignored on every pass while that many remain.
                    while (i < Input.touchCount && touches.Count < 3) // >2 exploit-test
                    {
                        var touch = Input.GetTouch(i++);
                        var position = GetLevelPositionFromScreenPosition(new Vector3(touch.position.x, touch.position.y, 0));

                        // Only fingers in the Began phase can create a record.
                        if (touch.phase != TouchPhase.Began)
                        {
                            continue;
                        }

                        // break instead of continue, so no later finger in this pass can start a
                        // contact either.
                        if (levelView.wasMakingClick) // someone is trying to break the game with erasing multiple tiles
                        {
                            break;
                        }

                        if (inputBlocked)
                        {
                            break;
                        }

                        // The tile lookup runs only in the game handler; any other subclass gets
                        // null here and is skipped below, so its touches never register.
                        Touch t = new Touch 
                        {
                            localPosition = position, 
                            delta = touch.deltaPosition, 
                            startPosition = touch.position, 
                            tile = this is GameLevelTouchHandler gameHandler ? gameHandler.FindClosestAccessibleTile(GetX(position), GetY(position)) : null
                        };

                        // A press that misses every tile, or lands on a blocked tile, is neither
                        // tracked nor passed to OnStart.
                        if (t.tile == null || t.tile.color == level.blockColor)
                        {
                            continue;
                        }

                        // The record is added before its fields are filled; the dictionary holds
                        // the same object, so the assignments below still reach it.
                        touches.Add(touch.fingerId, t);

                        t.previousX = GetX(position);
                        t.previousY = GetY(position);
                        // startX and startY are rounded level units; for example, 1.6 becomes 2.
                        t.startX = Mathf.Round(t.previousX);
                        t.startY = Mathf.Round(t.previousY);
                        t.x = t.previousX;
                        t.y = t.previousY;
                        t.createdTiles = new HashSet<Tile>();

                        if (t.tile != null)
                        {
                            // clickOffset is the tile position minus the touch point in level
                            // units, converted by LevelView.GetRelativePosition.
                            t.clickOffset = LevelView.GetRelativePosition(t.tile.position.x - GetX(position), t.tile.position.y - GetY(position));
                        }
                        else
                        {
                            t.clickOffset = Vector3.zero;
                        }

                        OnStart(t);
                    }

                    i = 0;

                    // Third pass: the hook runs before removal, so it still sees the record;
                    // finished fingers that were never tracked are ignored.
                    while (i < Input.touchCount)
                    {
                        var touch = Input.GetTouch(i++);

                        switch (touch.phase)
                        {
                            case TouchPhase.Ended:
                                if (touches.TryGetValue(touch.fingerId, out Touch t))
                                {
                                    OnReleased(t);
                                    touches.Remove(touch.fingerId);
                                }
                                break;

                            case TouchPhase.Canceled:
                                if (touches.TryGetValue(touch.fingerId, out Touch cancelledTouch))
                                {
                                    OnCancelled(cancelledTouch);
                                    touches.Remove(touch.fingerId);
                                }
                                break;

                            default: break;
                        }
                    }
                }
            }
            else
            {
                // The mouse path does no tile lookup, so tile stays null, and it always uses key 0
                // in touches.
                if (Input.GetMouseButtonDown(0))
                {
                    if (levelView.wasMakingClick) // someone is trying to break the game with erasing multiple tiles
                    {
                        return;
                    }

                    if (inputBlocked)
                    {
                        return;
                    }

                    var position = GetLevelPositionFromScreenPosition(Input.mousePosition);
                    var touch = new Touch 
                    {
                        localPosition = position, 
                        previousX = GetX(position), 
                        previousY = GetY(position), 
                        x = GetX(position),
                        y = GetY(position),
                        startPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y),
                        createdTiles = new HashSet<Tile>()
                    };
                    
                    OnStart(touch);
                    touches.Add(0, touch);
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    if (touches.TryGetValue(0, out Touch touch))
                    {
                        OnReleased(touch);
                        touches.Remove(0);
                    }
                }
                else if (Input.GetMouseButton(0))
                {
                    // While the button is held, OnDragged runs on every call, even when the
                    // pointer has not moved, because UpdateTouchXY's result is ignored here.
                    if (touches.TryGetValue(0, out Touch touch))
                    {
                        touch.localPosition = GetLevelPositionFromScreenPosition(Input.mousePosition);
                        UpdateTouchXY(touch);

                        OnDragged(touch);

                        // Once the pointer reaches level x of 0 or more, OnCancelled runs and the
                        // call returns, but the record stays in touches.
                        if (touch.x >= 0)
                        {
                            OnCancelled(touch);

                            return;
                        }

                        // mimic input.touch
                        touch.localPosition.x = touch.x * LevelView.LEVEL_POSITION_RADIUS + LEVEL_CENTER.x;
                        touch.localPosition.y = touch.y * LevelView.LEVEL_POSITION_RADIUS + LEVEL_CENTER.y;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the new level coordinates into previousX and previousY and returns true only when
        /// x or y differs exactly from the stored values.
        /// </summary>
        private bool UpdateTouchXY(Touch touch)
        {
            var position = touch.localPosition;

            touch.x = GetX(position);
            touch.y = GetY(position);

            if (touch.x != touch.previousX || touch.y != touch.previousY)
            {
                touch.previousX = touch.x;
                touch.previousY = touch.y;

                return true;
            }

            return false;
        }

        abstract private protected bool inputBlocked { get; }

        abstract private protected void OnStart(Touch touch);
        abstract private protected void OnReleased(Touch touch);
        abstract private protected void OnDragged(Touch touch);
        private protected virtual void OnOutsidePressed() { }
        abstract private protected void OnCancelled(Touch touch);

        private Vector3 GetLevelPositionFromScreenPosition(Vector3 screenPosition)
        {
            // Worked example: on a 1920×1080 screen, the point (960, 540) normalises to (0.5, 0.5)
            // and maps to (0, 0, -1), so x runs from -width/2 to +width/2 of the canvas.
            Vector3 normalizedPosition = new Vector3(screenPosition.x / Screen.width, screenPosition.y / Screen.height, screenPosition.z);

            return new Vector3(LevelCanvasController.current.width * (normalizedPosition.x - 0.5f), LevelCanvasController.current.height * (normalizedPosition.y - 0.5f), -1);
        }
    }
}
