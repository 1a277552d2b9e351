/*
 * Product editions this code distinguishes: studio, corporate and trainer.
 */
namespace WelraRo
{
    public enum CQProduct { STUDIO, CORPORATE, TRAINER };
}
