-- The services table and a few services, at least one in each discount band (0.05 sits on a boundary).
CREATE TABLE "Service" (
    "Id" serial PRIMARY KEY,
    "Title" text NOT NULL,
    "Cost" numeric(10, 2) NOT NULL,
    "DurationInSeconds" integer NOT NULL,
    "Discount" numeric(3, 2) NOT NULL DEFAULT 0,
    "MainImagePath" text
);

INSERT INTO "Service" ("Title", "Cost", "DurationInSeconds", "Discount", "MainImagePath") VALUES
    ('Замена масла', 1500, 30, 0, 'Images/placeholder.png'),
    ('Шиномонтаж', 2400, 60, 0.05, 'Images/placeholder.png'),
    ('Диагностика двигателя', 3000, 45, 0.10, 'Images/placeholder.png'),
    ('Замена тормозных колодок', 2000, 40, 0.25, 'Images/placeholder.png'),
    ('Покраска кузова', 25000, 480, 0.50, 'Images/placeholder.png'),
    ('Полировка кузова', 6000, 120, 0.75, 'Images/placeholder.png'),
    ('Мойка кузова', 800, 20, 1, 'Images/placeholder.png');
