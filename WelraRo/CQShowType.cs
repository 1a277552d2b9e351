/*
 * Show kinds: two trainer variants, one imported, and a studio show.
 */
namespace WelraRo
{
    public enum CQShowType { TRAINER_CALLQ_SHOW, TRAINER_IMPORTED_SHOW, STUDIO_SHOW };
}
