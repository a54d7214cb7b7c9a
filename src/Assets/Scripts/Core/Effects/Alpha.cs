using System;
using Assets.Scripts.Core.FrameManager;
using UnityEngine;

namespace Assets.Scripts.Core.Effects
{
    /// <summary>
    /// Fades the tk2d sprites and texts of an object (and its children) to a target alpha over a
    /// number of frames, after an optional delay, then calls OnFadeOut.
    /// </summary>
    public class Alpha
    {
        public Action OnFadeOut;

        private readonly GameObject _go;
        private float _from;
        private float _to;
        private int _frames;
        private int _frame;
        private int _delay;
        private float _current = 1f;

        public Alpha(GameObject go)
        {
            _go = go;
        }

        public void SetAlpha(float alpha)
        {
            _current = alpha;
            tk2dSprite[] sprites = _go.GetComponentsInChildren<tk2dSprite>(true);
            for (int i = 0; i < sprites.Length; i++)
            {
                Color color = sprites[i].color;
                color.a = alpha;
                sprites[i].color = color;
            }

            tk2dTextMesh[] texts = _go.GetComponentsInChildren<tk2dTextMesh>(true);
            for (int i = 0; i < texts.Length; i++)
            {
                Color color = texts[i].color;
                color.a = alpha;
                texts[i].color = color;
                texts[i].Commit();
            }
        }

        /// <summary>
        /// Moves from the current alpha to "to" over "frames" frames, starting after "delay"
        /// frames.
        /// </summary>
        public void FadeOut(float to, int frames, int delay = 0)
        {
            _from = _current;
            _to = to;
            _frames = Mathf.Max(1, frames);
            _frame = 0;
            _delay = delay;
            FrameCreator.RemoveNormal(Step);
            FrameCreator.AddNormal(Step);
        }

        public void Destruct()
        {
            FrameCreator.RemoveNormal(Step);
        }

        private void Step()
        {
            if (_delay > 0)
            {
                _delay--;
                return;
            }

            _frame++;
            SetAlpha(Mathf.Lerp(_from, _to, (float)_frame / _frames));
            if (_frame >= _frames)
            {
                FrameCreator.RemoveNormal(Step);
                if (OnFadeOut != null)
                {
                    OnFadeOut();
                }
            }
        }
    }
}
