/*
 * Hosts forms in one Grid and switches between them with sliding animations. The newest form is
 * always the last child. ShowForm picks a direction, then the matching show method adds the form,
 * slides the previous top child out, removes it when that slide ends, and slides the new form in
 * from the opposite side. Showing a form that is still in the grid, sliding out, is deferred
 * through a thread-pool wait on m_are and a retry on the dispatcher. All grid changes happen on
 * the UI thread.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace PritaNix{
    public class FormSwitcher : UserControl {
        public enum MoveingTypes {Next, Back, Down}

        /// <summary>
        /// Starts signaled, so the first deferred retry passes without waiting. It is set again
        /// when a Next or Down slide-in completes, and each WaitOne consumes one signal.
        /// </summary>
        private AutoResetEvent m_are = new AutoResetEvent(true);
        private Grid m_grid = new Grid();

        public FormSwitcher() {
            this.Content = m_grid;
        }

        public void ShowForm(UIElement form) {
            ShowForm(form, MoveingTypes.Next);
        }

        /// <summary>
        /// Back, and any value other than Next or Down, is handled as a backward slide.
        /// </summary>
        public void ShowForm(UIElement form, MoveingTypes moveType) {
            // The form already shown stays as it is.
            if (m_grid.Children.Count > 0 && m_grid.Children[m_grid.Children.Count - 1] == form)
                return;
            if (moveType == MoveingTypes.Next)
                showFormFromNext(form);
            else if (moveType == MoveingTypes.Down)
                showFormFromDown(form);
            else
                showFormFromBack(form);
        }

        /// <summary>
        /// Returns true for any form still in the grid, including one that is sliding out, not just
        /// the form on top.
        /// </summary>
        public bool IsCurrentElement(UIElement form) {
            return m_grid.Children.IndexOf(form) != -1;
        }

        private void showFormFromNext(UIElement form) {
            // The form is still in the grid, sliding out, so adding it again
            // would fail. A pool thread waits up to 1000 ms for a finished slide, then retries on
            // the UI thread. The retry queues itself again if the form is still there.
            if (m_grid.Children.IndexOf(form) != -1) {
                ThreadPool.QueueUserWorkItem((o) => {
                    m_are.WaitOne(1000);
                    this.Dispatcher.Invoke(new ThreadStart(() => {
                        showFormFromNext(form);
                    }));
                });
                return;
            }

            // Example: with grid [A], ShowForm(B) makes [A, B]. A then slides from 0 to -width and
            // is removed after 0.5 s, while B slides in from +width to 0.
            m_grid.Children.Add(form);

            if (m_grid.Children.Count > 1) {
                    
                UIElement old = m_grid.Children[m_grid.Children.Count - 2];
                // Offsets come from RenderSize at call time. Before the first layout it is 0, so
                // the forms switch with no visible movement.
                DoubleAnimation oldAnimation = new DoubleAnimation(0, 0-RenderSize.Width, new Duration(TimeSpan.FromSeconds(0.5)));
                // A form leaves the grid only when its own slide-out completes. Until then it
                // still counts for IsCurrentElement and for the retry check above.
                oldAnimation.Completed += delegate { m_grid.Children.Remove(old); };
                oldAnimation.EasingFunction = new QuinticEase() { EasingMode = EasingMode.EaseOut };

                TranslateTransform translate1 = new TranslateTransform();
                old.RenderTransform = translate1;
                old.RenderTransformOrigin = new Point(0, 0);
                translate1.BeginAnimation(TranslateTransform.XProperty, oldAnimation);
            }

            DoubleAnimation newAnimation = new DoubleAnimation(RenderSize.Width, 0, new Duration(TimeSpan.FromSeconds(0.5)));
            newAnimation.EasingFunction = new QuinticEase() { EasingMode = EasingMode.EaseOut };

            TranslateTransform translate = new TranslateTransform();
            form.RenderTransform = translate;
            form.RenderTransformOrigin = new Point(0, 0);
            // This signal wakes a pending retry in place of its 1000 ms timeout.
            newAnimation.Completed += delegate {
                m_are.Set();
            };
            translate.BeginAnimation(TranslateTransform.XProperty, newAnimation);
        }

        /// <summary>
        /// Mirrors showFormFromNext: the old form moves right and the new one comes in from the
        /// left. This method does not signal m_are, so a retry waiting after a Back switch is
        /// released only by a signal still pending or by the timeout.
        /// </summary>
        private void showFormFromBack(UIElement form) {
            if (m_grid.Children.IndexOf(form) != -1) {
                ThreadPool.QueueUserWorkItem((o) => {
                    m_are.WaitOne(1000);
                    this.Dispatcher.Invoke(new ThreadStart(() => {
                        showFormFromBack(form);
                    }));
                });
                return;
            }

            m_grid.Children.Add(form);

            if (m_grid.Children.Count > 1) {

                UIElement old = m_grid.Children[m_grid.Children.Count - 2];
                DoubleAnimation oldAnimation = new DoubleAnimation(0, RenderSize.Width, new Duration(TimeSpan.FromSeconds(0.5)));
                oldAnimation.Completed += delegate { m_grid.Children.Remove(old); };
                oldAnimation.EasingFunction = new QuinticEase() { EasingMode = EasingMode.EaseOut };

                TranslateTransform translate1 = new TranslateTransform();
                old.RenderTransform = translate1;
                old.RenderTransformOrigin = new Point(0, 0);
                translate1.BeginAnimation(TranslateTransform.XProperty, oldAnimation);
            }

            DoubleAnimation newAnimation = new DoubleAnimation(0-RenderSize.Width, 0, new Duration(TimeSpan.FromSeconds(0.5)));
            newAnimation.EasingFunction = new QuinticEase() { EasingMode = EasingMode.EaseOut };

            TranslateTransform translate = new TranslateTransform();
            form.RenderTransform = translate;
            form.RenderTransformOrigin = new Point(0, 0);
            translate.BeginAnimation(TranslateTransform.XProperty, newAnimation);
        }

        /// <summary>
        /// Same flow as showFormFromNext, but along Y over 1 s: the old form moves down by the
        /// control's height and the new one rises from below.
        /// </summary>
        private void showFormFromDown(UIElement form) {
            if (m_grid.Children.IndexOf(form) != -1) {
                ThreadPool.QueueUserWorkItem((o) => {
                    m_are.WaitOne(1000);
                    this.Dispatcher.Invoke(new ThreadStart(() => {
                        showFormFromDown(form);
                    }));
                });
                return;
            }

            m_grid.Children.Add(form);

            if (m_grid.Children.Count > 1) {

                UIElement old = m_grid.Children[m_grid.Children.Count - 2];
                DoubleAnimation oldAnimation = new DoubleAnimation(0, RenderSize.Height, new Duration(TimeSpan.FromSeconds(1)));
                oldAnimation.Completed += delegate { m_grid.Children.Remove(old); };
                oldAnimation.EasingFunction = new QuinticEase() { EasingMode = EasingMode.EaseOut };

                TranslateTransform translate1 = new TranslateTransform();
                old.RenderTransform = translate1;
                old.RenderTransformOrigin = new Point(0, 0);
                translate1.BeginAnimation(TranslateTransform.YProperty, oldAnimation);
            }

            DoubleAnimation newAnimation = new DoubleAnimation(RenderSize.Height, 0, new Duration(TimeSpan.FromSeconds(1)));
            newAnimation.EasingFunction = new QuinticEase() { EasingMode = EasingMode.EaseOut };

            TranslateTransform translate = new TranslateTransform();
            form.RenderTransform = translate;
            form.RenderTransformOrigin = new Point(0, 0);
            newAnimation.Completed += delegate {
                m_are.Set();
            };
            translate.BeginAnimation(TranslateTransform.YProperty, newAnimation);
        }
    }
}
