/*
 * Contract for a carousel that rotates by a screen drag, a step count, or one place left or right.
 */
namespace WelraRo.Components
{
    public interface ICarouselControl
    {
        double Rotate(double startXInScreenCoordinates, double endXInScreenCoordinates);
        void RotateIncrement(int increment);
        void RotateRight();
        void RotateLeft();
        bool ShowRotation { get; set; }

    }

   
}
